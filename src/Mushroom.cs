using UnityEngine;

/// <summary>
/// This behaviour is empty and has no effect on play.
/// </summary>
public class Mushroom : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

/// <summary>
/// Empty component kept so scenes that reference it still load.
/// </summary>
public class UI : MonoBehaviour {	


	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	}
	
}

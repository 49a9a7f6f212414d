using UnityEngine;

/// <summary>
/// Empty; the dragon types in EnemyType get no behaviour from this class.
/// </summary>
public class Dragon : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

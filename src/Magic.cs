/*
 * An empty MonoBehaviour whose Start and Update methods do nothing.
 */
using UnityEngine;

public class Magic : MonoBehaviour 
{
	void Start () 
    {
    }
	
	void Update () 
    {
    }
}

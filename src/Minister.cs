/*
 * Subclass of BaseObject whose Start method does nothing.
 */
using UnityEngine;

public class Minister : BaseObject
{

	void Start ()
	{
	
	}
}

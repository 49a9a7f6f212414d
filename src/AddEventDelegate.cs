/*
 * Hands its serialized delegate list to EventDelegate.Execute whenever StartEvent is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddEventDelegate : MonoBehaviour
{
	public List<EventDelegate> _event = new List<EventDelegate>();

	void Start ()
	{
	}
	
	void StartEvent ()
	{
		EventDelegate.Execute(_event);
	}
}

/*
 * Immutable touch record of phase, finger id, position, movement and elapsed time, built from
 * explicit values or from a Unity Touch and printed as comma-separated fields.
 */
using UnityEngine;

public struct tk2dUITouch
{
	public const int MOUSE_POINTER_FINGER_ID = 9999;
	
	public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) : this()
	{
		phase = _phase;
		fingerId = _fingerId;
		position = _position;
		deltaPosition = _deltaPosition;
		deltaTime = _deltaTime;
	}
	
	/// <summary>
	/// Calling this() first zeroes every auto-property, which a struct constructor needs before it
	/// may assign them.
	/// </summary>
	public tk2dUITouch(Touch touch) : this()
	{
		phase = touch.phase;
		fingerId = touch.fingerId;
		position = touch.position;
		// not used
		deltaPosition = deltaPosition;
		deltaTime = deltaTime;
	}

	public TouchPhase phase { get; private set; }
	public int fingerId { get; private set; }
	public Vector2 position { get; private set; }
	public Vector2 deltaPosition { get; private set; }
	public float deltaTime { get; private set; }
	
	public override string ToString() {
		return phase.ToString()+","+fingerId+","+position+","+deltaPosition+","+deltaTime;
	}
}

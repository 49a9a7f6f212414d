using UnityEngine;

/// <summary>
/// Ignores Time.timeScale, will return original delta time.
/// Uses Time.realtimeSinceStartup that is fired regardless of Unity paused state and timeScale.
/// Can be used in UI scripts which are attached to game objects which are paused.
/// </summary>
public static class tk2dUITime 
{
	private static double lastRealTime;
	/// <summary>
	/// Starts at 1/60 second, the value returned until Init or Update first runs.
	/// </summary>
	private static float _deltaTime = 0.0166666675f;
	
	public static float deltaTime
	{
		get 
		{
			return _deltaTime;
		}
	}
	
	public static void Init() 
	{
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}
	
	public static void Update() 
	{
		double time = Time.realtimeSinceStartup;
		// Near zero time scale, Time.deltaTime is near zero, so elapsed real time is used instead,
		// capped at 1/15 second so a long stall does not jump the animation.
		if (Time.timeScale < 0.001f)
		{
			_deltaTime = Mathf.Min(0.06666667f, (float)(time - lastRealTime));			
		}
		else
		{
			// Undoes the scaling: 0.008 at timeScale 0.5 gives 0.016.
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		// Stored in both branches so a paused frame measures only the gap since the previous
		// frame.
		lastRealTime = time;
	}	
}

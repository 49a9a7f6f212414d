using UnityEngine;

/// <summary>
/// Same as standard tk2dSpriteAnimator component but with LateUpdate ignores Time.timeScale
/// Can be used to animate UI while game world is paused
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator {
	/// <summary>
	/// Advances the animation by unscaled time, so it keeps playing while Time.timeScale is zero.
	/// </summary>
	public override void LateUpdate() 
	{
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}

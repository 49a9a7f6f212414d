/*
 * Destroys this effect's GameObject once its tk2d animation fires an event frame whose info
 * contains the marker text.
 */
using UnityEngine;

public class EffectAnimation : MonoBehaviour
{
	public tk2dSpriteAnimator _this;

	protected Transform _transform;

	public EffectAnimation ()
	{
	}

	protected virtual void Awake ()
	{
		_transform = transform;
	}

	protected virtual void Start ()
	{
		// Assignment replaces any handler already set on the animator.
		_this.AnimationEventTriggered = this.HandledAnimationEvent;
	}

	protected virtual void HandledAnimationEvent (tk2dSpriteAnimator arg_animator, tk2dSpriteAnimationClip arg_clip,
	                                           int arg_frame_no)
	{
		var frame = arg_clip.GetFrame (arg_frame_no);
		// Substring match, so longer event text holding the marker also triggers destruction.
		if (frame.eventInfo.Contains ("終了")) {
			Destroy (gameObject);
		}
	}

	protected virtual void OnDestroy ()
	{
	}
}

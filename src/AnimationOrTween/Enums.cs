/*
 * Enums for this namespace: which input event starts playback, which way to play, and what to do
 * with disabled targets or once a reversed play finishes.
 */
namespace AnimationOrTween
{
	public enum Trigger
	{
	    OnClick,
	    OnHover,
	    OnPress,
	    OnHoverTrue,
	    OnHoverFalse,
	    OnPressTrue,
	    OnPressFalse,
	    OnActivate,
	    OnActivateTrue,
	    OnActivateFalse,
	    OnDoubleClick,
	    OnSelect,
	    OnSelectTrue,
	    OnSelectFalse,
	}

	public enum Direction
	{
		Reverse = -1,
		Toggle  =  0,
		Forward =  1,
	}

	public enum EnableCondition
	{
	    DoNothing = 0,
	    EnableThenPlay = 1,
	    IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Choose what happens once the inverted tween has finished playing.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// These values reuse the signs of Direction: -1 goes with reverse, 1 with forward, and 0
		/// does neither.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable        =  0,
		DisableAfterForward =  1,
	}
}

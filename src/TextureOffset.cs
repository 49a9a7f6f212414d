/*
 * The write-only loop property sets enabled, so false disables the inherited component.
 */
using UnityEngine;

/// <summary>
/// LoopTextueOffsetのスクロールをloopで止められるようにしたもの
/// </summary>
public class TextureOffset : LoopTextueOffset
{
	public bool loop
	{
		set { enabled = value; }
	}
}

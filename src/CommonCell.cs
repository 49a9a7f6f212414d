/*
 * A stage cell with no behaviour of its own, since every BaseCell hook is overridden empty.
 */
using UnityEngine;

public class CommonCell : BaseCell
{
	public override void Init()
	{

	}

	public override void Rote(Quaternion rote)
	{
	}

	public override void EndInit()
	{

	}

	public override void UpdateCell()
	{

	}
}

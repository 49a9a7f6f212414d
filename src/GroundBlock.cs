using UnityEngine;

/// <summary>
/// 地面ブロック用の処理
/// </summary>
public class GroundBlock : BaseCell
{
	/// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
    }

    /// <summary>
    /// Ground blocks need no setup after the stage is built.
    /// </summary>
    public override void EndInit()
    {
    }
}

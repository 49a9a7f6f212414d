using UnityEngine;

/// <summary>
/// ゴール
/// </summary>
public class Goal : BaseCell
{
	/// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
    }

    /// <summary>
    /// トリガー接触時に呼ばれる
    /// </summary>
    /// <param name="other">接触オブジェクト</param>
    private void OnTriggerEnter(Collider other)
    {
        // Only the player's own collider clears the stage. A missing receiver is ignored.
        if (other.tag == "Player")
        {
            // 接触したことをプレイヤーに送る
            other.SendMessage("StageClear", SendMessageOptions.DontRequireReceiver);
        }
    }
}

/*
 * Pickup cell that hides the cell StageManager.Cells holds at the same CellID during EndInit. When
 * a Player-tagged collider enters, it sends ItemGet with its アイテム value, shows that hidden cell
 * again and deactivates itself.
 */
using UnityEngine;

/// <summary>
/// アイテム用
/// </summary>
public class Item : BaseCell
{
    /// <summary>
    /// 取ったアイテムの種類
    /// </summary>
    public ItemType アイテム;

    private StageManager stage_manager;
    
    /// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
        // Init must run before EndInit, because EndInit reads stage_manager.
        stage_manager = Singleton<StageManager>.Instance;
    }

    /// <summary>
    /// 初期化終了
    /// </summary>
    public override void EndInit()
    {
        stage_manager.Cells[CellID].CacheGameObject.SetActive(false);
    }

    /// <summary>
    /// トリガー接触時に呼ばれる
    /// </summary>
    /// <param name="other">接触オブジェクト</param>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            CacheGameObject.collider.enabled = false;
            // 接触したことをプレイヤーに送る
            other.SendMessage("ItemGet", アイテム);
            stage_manager.Cells[CellID].CacheGameObject.SetActive(true);
            CacheGameObject.SetActive(false);
        }
    }
}

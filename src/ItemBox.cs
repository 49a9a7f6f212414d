/*
 * Dropped item box. Its first contact with Ground turns it into a frozen, gravity-free trigger on
 * the Default layer, while a Wall contact pushes it away along the contact normal. Once it is a
 * trigger, a Player-tagged collider entering it receives ItemGet with its アイテム value and the box
 * deactivates.
 */
using UnityEngine;

/// <summary>
/// アイテムボックス
/// </summary>
public class ItemBox : BaseObject
{
    /// <summary>
    /// 取ったアイテムの種類
    /// </summary>
    public ItemType アイテム;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// 衝突時に呼ばれる
    /// </summary>
    /// <param name="collision">衝突したオブジェクトの情報</param>
    private void OnCollisionEnter(Collision collision)
    {
        ContactPoint[] contactpoint = collision.contacts;
        // Only the first contact point whose layer is Ground or Wall is acted on, and Ground is
        // tested before Wall at each point.
        for (int i = 0; i < contactpoint.Length; i++)
        {
            // 衝突したオブジェクトのレイヤーが壁だった場合
            var layer = contactpoint[i].otherCollider.gameObject.layer;
            if (layer == LayerName.Ground)
            {
                gameObject.layer = LayerName.Default;
                collider.isTrigger = true;
                rigidbody.useGravity = false;
                rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                break;
            }
            if(layer == LayerName.Wall)
            {
                // Example: a wall normal of (-1, 0, 0) gives a velocity of (-100, 0, 0).
                rigidbody.velocity = contactpoint[i].normal * 100f;
                break;
            }
        }
    }

    /// <summary>
    /// トリガー接触時に呼ばれる
    /// </summary>
    /// <param name="other">接触オブジェクト</param>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // The collider is disabled before the message is sent, so no further trigger contacts
            // reach the box.
            CacheGameObject.collider.enabled = false;
            // 接触したことをプレイヤーに送る
            other.SendMessage("ItemGet", アイテム);
            CacheGameObject.SetActive(false);
        }
    }
}

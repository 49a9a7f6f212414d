/*
 * Chest cell that opens when a collider tagged "剣" enters its trigger: it swaps its sprite to the
 * same name plus "_0" and launches its first child upward. Init must run first to record the
 * closed sprite's name and the child.
 */
using UnityEngine;

public class TreasureChest : BaseCell
{
    public tk2dSprite sprite;
    GameObject item;

    string texname;

    public override void Init()
    {
        texname = sprite.GetCurrentSpriteDef().name;
        item = this.transform.GetChild(0).gameObject;
    }

    private void Open()
    {
        if (!texname.Contains("_0"))
        {
            sprite.SetSprite(texname + "_0");
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "剣")
        {
            // A sprite name that already contains "_0" counts as open, so such a chest never
            // opens.
            if (!texname.Contains("_0"))
            {
                AudioController.Play("宝箱");
                // Disabling the collider stops repeated triggers, because texname itself is never
                // updated.
                collider.enabled = false;
                sprite.SetSprite(texname + "_0");

                if (item != null)
                {
                    item.transform.localPosition += Vector3.back;
                    // The child is moved one unit back, given an upward speed of 350, then shown.
                    item.rigidbody.velocity = Vector3.up * 350;
                    item.SetActive(true);
                }
            }
        }
    }
}

/*
 * Fire staff. OnMagic takes a fire projectile from the object pool, places it in front of the cane
 * and aims it along the player's facing. It keeps each projectile in a list so that Run forwards
 * every call to all of them. Set toggles a white sprite variant, and OffEnable restores the normal
 * one and tells the player to turn magic off. Init must run first, because OnMagic and OffEnable
 * use the player transform it finds by tag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤーの杖のスクリプト
/// </summary>
public class CaneFire : Cane {

    public GameObject fire;

    Transform player;

    bool setsprite;

    Vector3 dir;
    float speed;

    GameObject magic;

    List<Transform> list = new List<Transform>();

    /// <summary>
    /// Each projectile is added only once, so a pooled object handed out again is not duplicated;
    /// entries are never removed here.
    /// </summary>
    List<MagicBase> actionlist = new List<MagicBase>();

    public override void Init()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        speed = 200f;
    }

    public override void Run()
    {
        for (int n = 0; n < actionlist.Count; n++)
        {
            actionlist[n].Run();
        }
    }

    public void OnMagic()
    {
        if (fire != null)
        {
            AudioController.Play("火の魔法");
            dir = player.right;
            Quaternion rot = Quaternion.identity;
            // The dot product floors to 1 only when player.right points exactly left, so only a
            // left-facing player gets the flipped rotation.
            if (Mathf.FloorToInt(Vector3.Dot(dir, Vector3.left))== 1)
            {
                rot = new Quaternion(0f, 180f, 0f, 0f);
            }
            // Spawned 32 units ahead of the cane along dir and 1 unit along -z; for example, a
            // cane at (100,50,0) facing right gives (132,50,-1).
            MagicBase item = ObjectPool.GetGameObject(fire, Position + dir * 32f + (Vector3.back * 1f), Quaternion.identity).GetComponent<MagicBase>();
            item.IsEnable = true;
            item.SetParam(dir);
            item.Rotation = rot;
            if (!actionlist.Contains(item))
            {
                actionlist.Add(item);
            }
        }
    }

    public override void OnChangeMagic()
    {
        OnMagic();
    }

    public void Set()
    {
        setsprite = !setsprite;
        // Keeps the first two characters of the cached name and appends (白); the next call goes
        // back to the cached name.
        CacheSprite.SetSprite(setsprite ? CacheSpriteName.Remove(2) + "(白)" : CacheSpriteName);
    }

    public void OffEnable()
    {
        isEnable = false;
        setsprite = false;
        player.SendMessage("OffMagic", SendMessageOptions.DontRequireReceiver);
    }
}

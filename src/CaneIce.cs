/*
 * Ice staff. OnMagic searches the stage cells for the first one with BlockID 0 whose collider
 * bounds contain the point transform, and sends that cell OnIceBlockSet. If no cell matches,
 * nothing happens. Set and OffEnable toggle the white sprite and notify the player the same way
 * CaneFire does.
 */
using UnityEngine;

public class CaneIce : Cane {

    public GameObject player;

    public Transform point;

    bool setsprite = false;

    public override void Init()
    {

    }

    public override void Run()
    {

    }

    public void OnMagic()
    {
        System.Collections.Generic.List<BaseCell> cells = Singleton<StageManager>.Instance.Cells;
        for(int n = 0; n < cells.Count; n++)
        {
            if(cells[n].CacheGameObject.collider.bounds.Contains(point.position) && cells[n].BlockID == 0)
            {
				AudioController.Play("氷の魔法");
                cells[n].CacheGameObject.SendMessage("OnIceBlockSet", SendMessageOptions.DontRequireReceiver);
                // Stops at the first match, so one cast sets ice in one cell at most.
                break;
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
        CacheSprite.SetSprite(setsprite ? CacheSpriteName.Remove(2) + "(白)" : CacheSpriteName);
    }

    public void OffEnable()
    {
        isEnable = false;
        setsprite = false;
        player.SendMessage("OffMagic", SendMessageOptions.DontRequireReceiver);
    }

}

/*
 * Switches a stage cell between an empty, passable trigger and a solid ice block, and lets a fire
 * projectile melt ice that is still showing. Init has to run before EndInit, because it fetches
 * the ice animator that the two set-up methods play. EndInit applies the chosen type silently, and
 * only later switches play sound and an animation. During a switch both child blocks stay shown
 * until an animation event hides the old one.
 */
using UnityEngine;

/// <summary>
/// 空のブロックと氷ブロックの状態遷移を管理するスクリプト
/// </summary>
public class BlockEmpty : BaseCell
{
    public enum Type
    {
        空,
        氷
    }
    /// <summary>
    /// 空のブロック
    /// </summary>
	public GameObject emptyblock;
    /// <summary>
    /// 氷のブロック
    /// </summary>
	public GameObject iceblock;
	public BlockEmpty.Type type = new BlockEmpty.Type();
	private bool anima = false;

    private tk2dSpriteAnimator ice = null;
	public override void Init()
	{
        this.ice = this.iceblock.GetComponent<tk2dSpriteAnimator>();
        this.ice.AnimationEventTriggered = this.AnimationEventTriggered;
	}

	public override void EndInit()
	{
		switch(this.type)
		{
		case Type.空:
			this.OnEmptyBlockSet();
			break;
		case Type.氷:
			this.OnIceBlockSet();
			break;
		default:
			this.OnEmptyBlockSet();
			break;
		}
		// This is set only after the first switch, so the starting state appears with no sound and
		// no form or melt clip.
		anima = true;
	}

	private void OnEmptyBlockSet()
	{
		this.BlockID = 0;
		this.CacheGameObject.tag = "Empty";
		this.CacheGameObject.layer = LayerName.Default;
		this.collider.isTrigger = true;

		if(this.anima)
		{
            AudioController.Stop("火球消滅");
            AudioController.Play("蒸発");
            this.ice.Play("氷溶ける");
		}
        MyException.Enable(this.emptyblock);
	}

	private void OnIceBlockSet()
	{
		this.BlockID = 20;
		this.CacheGameObject.tag = "Ice";
		this.CacheGameObject.layer = LayerName.Ground;
		this.collider.isTrigger = false;

        MyException.Enable(this.iceblock);
        if(this.anima)
        {
            this.ice.Play("氷生成");
        }

	}


	private void OnTriggerEnter(Collider other)
	{
		//氷になる処理
		//火魔法に当たると空に変化する
        if(other.tag == "火" && this.iceblock.renderer.enabled)
        {
            ObjectPool.ReleaseGameObject(other.gameObject);
            this.OnEmptyBlockSet();
        }
	}

    private void AnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame_no)
    {
        var frame = clip.GetFrame(frame_no);
        // The new state's block was enabled when the switch began, so each event hides the block
        // being left.
        if(frame.eventInfo == "氷生成")
        {
            MyException.Disable(this.emptyblock);
        }
        else if(frame.eventInfo == "氷溶ける")
        {
            MyException.Disable(this.iceblock);
        }
    }

}

/*
 * Runs an evil hand that repeatedly attacks on a timer. Sword or fire contact only plays the
 * failure sound, while any player or player-foot contact deals contact damage and knockback.
 * UpdateCell plays the attack clip once interval seconds have passed since the last clip ended.
 * The clip's 攻撃 event raises the box collider, and finishing a clip plays the ready clip and drops
 * the collider again.
 */
using UnityEngine;
using System.Collections;
public class EvilHand : EnemyBase {

	/// <summary>
	/// イビルハンドのオブジェクト
	/// UnityEditorからアタッチ/// </summary>
	[SerializeField, Header("イビルハンドのオブジェクト", "UnityEditorからアタッチ")]
	string header2;

	//次の攻撃までの間の時間　
	[MyRange (0f,10f)]
	public float interval;

	bool damage;
	bool attacked;
	float addtime;

	BoxCollider box;

	public override void Init ()
	{
		anima.AnimationCompleted=AnimationCompleted;
		anima.AnimationEventTriggered=AnimationEventTriggered;

		// Starts as true so that the first visible UpdateCell plays the attack clip immediately.
		attacked = true;

		box = CacheGameObject.GetComponent<BoxCollider>();
	}

	public override void Rote (Quaternion rote)
	{
		Rotation = rote;
	}

	public override void EndInit ()
	{
	}

	public override void UpdateCell ()
	{
		base.Check ();

		if (!update)
			return;

		addtime += Time.deltaTime;

		//攻撃間隔だよ
		if (addtime >= interval)
		{
			if (!attacked)
			{
				attacked = true;
			}
		}

		if (attacked)
		{	
			//アニメーション再生するよ
			attacked = false;
			
			// addtime is reset only when a clip completes, so this check runs on every update
			// during the attack clip and keeps the clip from restarting.
			if (!anima.IsPlaying(Params.name + "攻撃"))
			{
				anima.Play (Params.name + "攻撃");		
			}
		}
	}

	protected override void OnTriggerEnter (Collider other) 
	{
		//攻撃の時に
		if (other.tag == "剣" || other.tag == "火")
		{
			if (!AudioController.IsPlaying ("無効"))
			{
				AudioController.Play ("無効");
			}
		}

		if (other.tag == "Player" || other.tag == "PlayerFoot")
		{
			Attack (other);
		}
	}

	protected override void OnTriggerStay (Collider other) 
	{
		//攻撃の時に
		if (other.tag == "剣" || other.tag == "火")
		{
			if (!AudioController.IsPlaying ("無効"))
			{
				AudioController.Play ("無効");
			}
		}

		if (other.tag == "Player" || other.tag == "PlayerFoot")
		{
			Attack (other);
		}
	}

	void Attack (Collider other)
	{
		float dir = player.Position.x > Position.x ? 1 : -1;

		//プレイヤーにあたった
		player.CacheGameObject.SendMessage("EnemyDamage",Params.contact,SendMessageOptions.RequireReceiver);

		//吹き飛ばす
		MyException.ZRoteBlowOff(player.CacheGameObject,new Vector3(dir , 0 , 0) + Vector3.up,200f);
	}

	//攻撃イベント時
	void AnimationEventTriggered (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int clip_frame)
	{
		tk2dSpriteAnimationFrame frame = clip.GetFrame(clip_frame);
		
		if (frame.eventInfo == "攻撃")
		{
			StartCoroutine ("ColliderMove");
		}
	}

	//アニメーション終了時
	void AnimationCompleted (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if (!anima.IsPlaying(Params.name + "準備"))
		{
			anima.Play (Params.name + "準備");
		}

		addtime = 0f;

		//あたり判定を下にずらす
		box.center = new Vector3(0,-64,0);
	}
	
	IEnumerator ColliderMove()
	{
		float time = 0;
		float interval = 0.3f;
		Vector3 start = box.center;

		while (time <= interval)
		{
			time += Time.deltaTime;
			// Moves the center up 64 units over 0.3 seconds, for example from (0,-64,0) to
			// (0,-32,0) at 0.15 seconds, then snaps it to zero.
			box.center = Vector3.Lerp(start, start + Vector3.up * 64, time/ interval);
			yield return null;
		}

		box.center = Vector3.zero;
		yield return null;
	}
}

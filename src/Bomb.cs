/*
 * Drives a bomb enemy through three stages. While move is set, UpdateCell steers it toward the
 * player and plays its move clip. Touching the player, or having no HP left, stops it and plays
 * the blink clip; when that clip completes, AnimationCompleted plays the explosion clip and sets
 * explosion. Only while explosion is set does player contact damage the player and knock them
 * back, and only once, guarded by damage. Finishing any clip other than the blink deactivates the
 * object.
 */
using UnityEngine;
public class Bomb : EnemyBase {

	[MyRange (10,300)]
	public int speed;

	Vector3 dir;
	bool move,explosion,damage;
	float frame;

	public override void Init () 
	{
		move = true;
		// Hooks clip completion so that both the blink-to-explosion step and the final
		// deactivation are driven by the animator.
		anima.AnimationCompleted=AnimationCompleted;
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

		if (move)
		{
			dir = (player.Position - Position).normalized;//プレイヤーがいる方向にベクトルを向ける

			// FloorToInt of a normalized x gives -1 for any leftward component (for example -0.3
			// becomes -1), so even a slight leftward direction turns the bomb 180 degrees.
			Rotation = Quaternion.Euler(0f,Mathf.FloorToInt(dir.x) < 0 ? 180:0,0f);//左右反転

			//anima.IsPlaying	指定したアニメーションを再生中ならTrue 再生していないならFalse
			if (!anima.IsPlaying (Params.name + "移動"))
			{
				//Params.name		敵のパラメータで設定した名前	ボムの場合 "ボム"という文字列
				anima.Play (Params.name + "移動");
			}

			Position += dir * Time.deltaTime * speed;//移動
		}
	}

	//あたり判定
	protected override void OnCollisionEnter (Collision collision)
	{
	}

	//あたり判定(通過系) 引数 あたったコライダー
	protected override void OnTriggerStay (Collider other)
	{
		if (other.tag == "Player")//プレイヤーだったら
		{
			if (!explosion)//移動中なら
			{
				// Clearing move also freezes dir, so the later blow-off pushes the player along
				// the bomb's last approach direction.
				move = false;

				if (!anima.IsPlaying (Params.name + "点滅"))
				{
					anima.Play (Params.name + "点滅");
				}
			}

			else//爆発中なら
			{
				// OnTriggerStay fires repeatedly during contact, and this flag limits the
				// explosion to one hit. The damage uses Params.attack; EnemyBase skips its own
				// contact damage for this enemy type.
				if (!damage)
				{
					damage = true;

					//Params.attack	敵のパラメータで設定した攻撃力
					other.gameObject.SendMessage("EnemyDamage",Params.attack,SendMessageOptions.RequireReceiver);

					//Vector3.up		y軸正方向のベクトル		Vector3(0,1,0)
					MyException.ZRoteBlowOff(other.gameObject,dir + Vector3.up,200f);
				}
			}
		}

		if (HP <= 0)
		{
			move = false;

			if (!anima.IsPlaying (Params.name + "点滅"))
			{
				anima.Play (Params.name + "点滅");
			}
		}
	}

	//あたり判定(通過系) 引数 あたったコライダー
	protected override void OnTriggerEnter (Collider other)
	{
		base.OnTriggerEnter (other);

		if (other.tag == "Player")//プレイヤーだったら
		{
			if (!explosion)//点滅アニメーション中なら
			{
				move = false;//移動を止める

				if (!anima.IsPlaying (Params.name + "点滅"))
				{
					anima.Play (Params.name + "点滅");//爆発直前の点滅アニメーションを再生
				}
			}

			else//爆発中なら
			{
				if (!damage)//まだダメージを与えていないなら
				{
					damage = true;//ダメージを与えた状態にする

					//プレイヤーにダメージ
					other.gameObject.SendMessage("EnemyDamage",Params.attack,SendMessageOptions.RequireReceiver);

					//プレイヤーを吹き飛ばす
					MyException.ZRoteBlowOff(other.gameObject,dir + Vector3.up,200f);
				}
			}
		}

		//体力が無くなったら
		if (HP <= 0)
		{
			move = false;

			if (!anima.IsPlaying (Params.name + "点滅"))
			{
				anima.Play (Params.name + "点滅");
			}
		}
	}

	void AnimationCompleted (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if (clip.name == Params.name + "点滅")//点滅アニメーションだったら・・・点滅後爆発するから点滅は１回しかしないよ
		{
			//SEを鳴らす
			AudioController.Play("爆発");

			//爆発アニメーションを再生
			anima.Play (Params.name + "爆発");

			explosion = true;//bool型を爆発モードにする
		}
		else//点滅以外のアニメーションが終わったら
		{
			CacheGameObject.SetActive(false);
		}
	}
}

/*
 * Drives an evil eye that chases the player on both axes while within 256 units horizontally, and
 * otherwise idles in its stop clip. Hits hurt it only while it idles. While chasing, an accepted
 * hit instead freezes it for 0.2 seconds through attacked and addtime, and plays a failure sound
 * for sword or fire. Touching the player deals contact damage and triggers the same short freeze.
 */
using UnityEngine;
public class EvilEye : EnemyBase {

	//初速
	[MyRange (10,300)]
	public int speed;

	//力
	Vector3 dir;

	//時間
	float addtime;

	//動いてるか
	bool move;

	//攻撃されたかどうか
	bool attacked;

	public override void Init () 
	{
		move = true;//動いてる状態にする
	}

	public override void Rote (Quaternion rote)
	{
		Rotation = rote;
	}

	public override void EndInit ()
	{
	}

	//毎フレーム
	public override void UpdateCell ()
	{
		base.Check ();

		if (!update)//画面外だったら
			return;

		//敵とプレイヤーのベクトルを拾ってる
		dir = (player.Position - Position).normalized;

		// Only the horizontal gap is tested, so a player 200 units away sideways but far above
		// still sets move.
		if (Mathf.Abs((player.Position - Position).x) <= 256)
		{
			move = true;
		}

		else
		{
			move = false;
		}

		//攻撃されたよー
		if (attacked)
		{
			addtime += Time.deltaTime;//経過時間を加算

			// The freeze lasts until 0.2 seconds have accumulated across UpdateCell calls;
			// resetting addtime prepares the next freeze.
			if (addtime >= 0.2f)
			{
				attacked = false;
				addtime = 0f;
			}
		}

		if (move)
		{
			if (!anima.IsPlaying(Params.name + "移動"))
			{
				anima.Play (Params.name + "移動");
			}
			
			if (!attacked)
			{
				//上下移動
				Position += dir * Time.deltaTime * speed;//移動
			}
		}

		else
		{
			if (!anima.IsPlaying(Params.name + "停止"))
			{
				anima.Play (Params.name + "停止");
			}	
		}
	}

	//あたり判定
	protected virtual void OnCollisionEnter (Collision collision)
	{
	}

	//あたり判定(攻撃処理)
	protected virtual void OnTriggerEnter (Collider other)
	{
		Vector3 basedir = (Position - other.transform.position).normalized;

		//攻撃があたってるかどうか
		bool hit = false;

		int power = 0;

		//剣があたって剣で倒せるなら
		if (other.tag == "剣" && MyException.HasFlag(Params.倒し方 , EnemyParameters.AttackFlag.剣))
		{
			attack = other.GetComponent<AttackBase>();
			
			//ダメージと攻撃方法を先に決める
			if (attack != null)
			{
				power = attack.Power;

			}

			hit = true;
		}

		//魔法であたっていて倒せるなら
		if (other.tag == "火" && MyException.HasFlag(Params.倒し方 , EnemyParameters.AttackFlag.火) ||
		    other.tag == "土" && MyException.HasFlag(Params.倒し方 , EnemyParameters.AttackFlag.土))
		{
			// The MagicBase is fetched again on every magic hit, unlike EnemyBase, which keeps the
			// first one it finds.
			magic = other.GetComponent<MagicBase>();

			if (magic != null)
			{
				power = magic.Power;
			}

			hit = true;

			//消滅
			ObjectPool.ReleaseGameObject(other.gameObject);
		}

		//攻撃があたったら
		if (hit)
		{			
			//動いてるフラグ
			if (move)
			{
				//動いている間は剣は無効
				if (other.tag == "剣")
				{
			 		AudioController.Play ("無効");
				}

				//動いている間は火球は無効
				if (other.tag == "火")
				{
					AudioController.Play ("火球消滅");
				}

				//攻撃されたので動きを止める
				attacked = true;
				// Restarting the timer makes repeated hits extend the freeze instead of letting it
				// lapse.
				addtime = 0f;
			}

			//止まってるフラグ
			else
			{
				//ダメージ音
				AudioController.Play ("敵ダメージ");

				// Damage lands only while the eye is stationary, that is, while the player is more
				// than 256 units away sideways.
				AttackEffect ();

				//体力減らして
				HP -= power;

				//ころころ
				MyException.ZRoteBlowOff(CacheGameObject,player.dir,300f,0);
			}
		}

		//プレイヤーに攻撃した場合
		if (other.tag == "Player" && !MyException.HasFlag(player.Flags,Flag.Damage))
		{
			//プレイヤーの向き
			Vector3 dir = Vector3.zero;
			
			//向き設定して
			if (player.Position.x > Position.x){
				dir = Vector3.right;
			} else {
				dir = Vector3.left;
			}
			
			//変身中でなければ
			if (!MyException.HasFlag(player.Flags,Flag.Change))
			{
				//攻撃力分の体力を減らして
				player.CacheGameObject.SendMessage ("EnemyDamage" , Params.contact , SendMessageOptions.RequireReceiver);
				
				//プレイヤーが死んでいなければ
				if (NGUIManager.HP > 0)
				{
					//ころがせ
					MyException.ZRoteBlowOff(player.CacheGameObject,dir + Vector3.up,200f);
					
					//攻撃されたので動きを止めます
					attacked = true;
					// The eye freezes only if the player survives the hit; a transformed player
					// freezes it without taking any damage.
					addtime = 0f;
				}
			}
			
			//変身状態の場合
			else
			{
				//プレイヤーに攻撃して動きを止めます
				attacked = true;
				addtime = 0f;
			}
		}

		//死亡チェック
		DeathCheck ();
	}

	//あたり判定(通過系)
	protected virtual void OnTriggerStay (Collider other)
	{
		//プレイヤーに接触した場合
		if (other.tag == "Player" && !MyException.HasFlag(player.Flags,Flag.Damage))
		{
			//向きの設定をして
			Vector3 dir = Vector3.zero;

			// Same contact handling as OnTriggerEnter, repeated for as long as the contact lasts.
			if (player.Position.x > Position.x){
				dir = Vector3.right;
			} else {
				dir = Vector3.left;
			}

			//変身中でなければ
			if (!MyException.HasFlag(player.Flags,Flag.Change))
			{
				//攻撃力分の体力を減らして
				player.CacheGameObject.SendMessage ("EnemyDamage" , Params.contact , SendMessageOptions.RequireReceiver);

				//死んでなかったら
				if (NGUIManager.HP > 0)
				{
					//ころがせ
					MyException.ZRoteBlowOff(player.CacheGameObject,dir + Vector3.up,200f);	

					//攻撃されたので動きを止めます
					attacked = true;
					addtime = 0f;
				}
			}
			
			//変身状態の場合
			else
			{
				//プレイヤーに攻撃して動きを止めます
				attacked = true;
				addtime = 0f;
			}
		}
	}
}

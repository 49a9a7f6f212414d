/*
 * Holds the state and hit handling shared by enemies. Awake loads the parameter entry, HP, the
 * player reference and the collider half-size. Stomps from above, sword, fire and earth hits and
 * player contact each adjust HP or knock bodies back, and then DeathCheck decides defeat. Defeat
 * awards score and starts SubAlpha, which drops coins and fades the sprite before deactivating the
 * object. Check, called by subclasses, sets update to decide whether the enemy acts at all.
 */
using UnityEngine;
using System.Collections;

//敵の処理を行うスクリプト

public class EnemyBase : BaseCell {

	/// <summary>
	/// 敵共通のオブジェクト
	/// UnityEditorからアタッチ/// </summary>
	[Header("敵共通のオブジェクト", "UnityEditorからアタッチ")]
	public string header1;

	//パラメータ情報
	public EnemyType パラメータ種類;//UnityEditorから設定

	/// <summary>
	/// Order matters: Awake uses each member's ordinal as the index into the settings' Params
	/// array, so ボム reads entry 10.
	/// </summary>
	public enum EnemyType
	{
		スライム,
		ゴールドスライム,
		ゴブリン,
		ゾンビ,
		スカルソルジャー,
		火の魔導士,
		風の魔導士,
		カーバンクル,
		黄キノコ,
		緑キノコ,
		ボム,
		縦ドラゴン,
		横ドラゴン,
		イビルアイ,
		イビルハンド,
		毒グモ,
		ゴースト,
		スパークボール,
		兜ガニ,
		ミミック,
	}

	//情報コンポーネント
	public EnemySetting 設定ファイル;//UnityEditorから設定

	//アニメーションコンポーネント
	public tk2dSpriteAnimator anima;

	//被ダメージしたときのコンポーネント
	public tk2dSprite damage_effect;

	//パラメータ
	public EnemyParameters Params { get; private set;}

	//カメラコンポーネント
	protected Camera camera;

	public int HP { get; set; }

	public Player player { get; private set; }

	public AttackBase attack { get; protected set; }

	public MagicBase magic { get; protected set; }

	public float size_x { get; private set; }

	public float size_y { get; private set; }

	//更新状態
	public bool update { get; set; }

	//初期化
	protected override void Awake ()
	{
		//初期化
		base.Awake ();

		Params = 設定ファイル.Params[(int)パラメータ種類];

		// HP starts from the entry's hp and is lowered by hits; DeathCheck acts once it reaches
		// zero or below.
		HP = Params.hp;

		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

		BoxCollider box = CacheGameObject.GetComponent<BoxCollider>();
		
		//あたり判定が無いやつはすり抜けるよ
		if (box != null)
		{
			// These are half the collider's world-space size, and both stay at 0 when there is no
			// BoxCollider.
			size_x = box.bounds.size.x / 2f;

			size_y = box.bounds.size.y / 2f;
		}
		camera = Singleton<MainCamera>.Instance.camera;
	}

	//踏まれたとき
	protected virtual void OnCollisionEnter (Collision collision)
	{
		//衝突してきた座標
		Vector3 point = collision.contacts[0].point;

		//しかも上から
		if (point.y >= CacheGameObject.collider.bounds.max.y - 1)
		{
			//横を判定
			if (point.x > CacheGameObject.collider.bounds.min.x)
			{
				// A contact counts as a stomp only if the first contact point is within 1 unit of
				// the collider's top, lies strictly between its left and right edges, and comes
				// from the PlayerFoot collider.
				if (point.x < CacheGameObject.collider.bounds.max.x)
				{
					Collider other = collision.contacts[0].otherCollider;

					if (other.tag == "PlayerFoot")
					{
						//倒されるフラグに「踏み」があるなら
						if (MyException.HasFlag(Params.倒し方 , EnemyParameters.AttackFlag.踏み))
						{
							AudioController.Play ("敵ダメージ");

							TreadEffect ();

							// A stomp removes exactly 1 HP, whatever the player's attack power is.
							HP -= 1;
						}

						else
						{
							AudioController.Play ("無効");
						}

						//踏んだときのやつ
						player.rigidbody.velocity = new Vector3(0f,300f,0f);

						//毒グモ以外が
						if (パラメータ種類 != EnemyType.毒グモ)
						{
							if (パラメータ種類 != EnemyType.ボム)
							{
								//やられたほそうに
								MyException.ZRoteBlowOff(CacheGameObject,player.dir + Vector3.up,200f);
							}
						}

						//死亡チェック
						DeathCheck ();
					}
				}
			}
		}
	}

	//攻撃されたとき(あたった瞬間)
	protected virtual void OnTriggerEnter (Collider other)
	{
		Vector3 basedir = (Position - other.transform.position).normalized;

		//攻撃があたってるかどうか
		bool hit = false;

		int power = 0;

		//剣があたって剣で倒せるなら
		if (other.tag == "剣" && MyException.HasFlag(Params.倒し方 , EnemyParameters.AttackFlag.剣))
		{
			// The sword's AttackBase replaces the stored attack; if the sword has no AttackBase,
			// power stays 0.
			attack = other.GetComponent<AttackBase>();
			
			//ダメージと攻撃方法を先に決める
			if (attack != null)
			{
				power = attack.Power;

			}

			hit = true;
		}

		else if (other.tag == "剣" && !MyException.HasFlag(Params.倒し方 , EnemyParameters.AttackFlag.剣))
		{
			AudioController.Play ("無効");

			//毒グモ以外が
			if (パラメータ種類 != EnemyType.毒グモ)
			{
				if (パラメータ種類 != EnemyType.ボム)
				{
					//体を反らせる
					MyException.ZRoteBlowOff(CacheGameObject,player.dir,300f,0);
				}
			}
		}

		//魔法であたっていて倒せるなら
		if (other.tag == "火" && MyException.HasFlag(Params.倒し方 , EnemyParameters.AttackFlag.火) ||
			other.tag == "土" && MyException.HasFlag(Params.倒し方 , EnemyParameters.AttackFlag.土))
		{
			// The first magic found is cached and supplies Power for both fire and
			// earth from then on.
			if (magic == null)
			{
				magic = other.GetComponent<MagicBase>();
			}

			if (magic != null)
			{
				power = magic.Power;
			}

			// hit is set even when no MagicBase is found, which applies 0 damage but still plays
			// the hit effect.
			hit = true;

			//消滅
			ObjectPool.ReleaseGameObject(other.gameObject);
		}

		//あて方が違っていたら
		else if (other.tag == "火" && !MyException.HasFlag(Params.倒し方 , EnemyParameters.AttackFlag.火) || 
				 other.tag == "土" && !MyException.HasFlag(Params.倒し方 , EnemyParameters.AttackFlag.土))
		{
			//消滅
			if (other.tag == "火")
			{
				AudioController.Play ("火球消滅");
			}

			// Projectiles this enemy resists are also returned to the pool; only fire gets the
			// extra sound.
			ObjectPool.ReleaseGameObject(other.gameObject);

			//毒グモ以外が
			if (パラメータ種類 != EnemyType.毒グモ)
			{
				if (パラメータ種類 != EnemyType.ボム)
				{
					//体を反らせる
					MyException.ZRoteBlowOff(CacheGameObject,player.dir,300f,0);
				}
			}
		}

		//攻撃があたったら
		if (hit)
		{
			//エフェクトを表示したり
			AudioController.Play ("敵ダメージ");

			AttackEffect ();

			//敵の体力を減らす
			HP -= power;

			//毒グモ以外が
			if (パラメータ種類 != EnemyType.毒グモ)
			{
				if (パラメータ種類 != EnemyType.ボム)
				{
					//体を反らせる
					MyException.ZRoteBlowOff(CacheGameObject,player.dir,300f,0);
				}
			}
		}

		//プレイヤーに攻撃した場合
		if (other.tag == "Player" && !MyException.HasFlag(player.Flags,Flag.Damage))
		{
			// The knockback direction is purely horizontal, toward the side the player is on. dir
			// + up pushes the player diagonally away, and -dir + up pushes the enemy the other
			// way.
			Vector3 dir = Vector3.zero;

			//向きを設定
			if (player.Position.x > Position.x){
				dir = Vector3.right;
			} else {
				dir = Vector3.left;
			}

			//プレイヤーフラグ
			if (!MyException.HasFlag(player.Flags,Flag.Change))
			{
				// Bombs deal no contact damage here; their damage comes from their own explosion
				// handling.
				if (パラメータ種類 != EnemyType.ボム)
				{
					//できるならダメージ
					player.CacheGameObject.SendMessage ("EnemyDamage" , Params.contact , SendMessageOptions.RequireReceiver);
				}
				
				//死んでなかったら
				if (NGUIManager.HP > 0)
				{
					//やられた方向に
					MyException.ZRoteBlowOff(player.CacheGameObject,dir + Vector3.up,200f);

					//毒グモ以外が
					if (パラメータ種類 != EnemyType.毒グモ)
					{
						if (パラメータ種類 != EnemyType.ボム)
						{
							//体を反らせる
							MyException.ZRoteBlowOff(CacheGameObject,-dir + Vector3.up,100f);
						}
					}
				}
			}

			//変身中だったら
			else
			{
				//毒グモ以外が
				if (パラメータ種類 != EnemyType.毒グモ)
				{
					if (パラメータ種類 != EnemyType.ボム)
					{
						//逆に倒される
						MyException.ZRoteBlowOff(CacheGameObject,-dir + Vector3.up,400f);	
					}
				}
			}
		}

		//死亡チェック
		DeathCheck ();
 	}

	//攻撃されたとき(あたってる間)
	protected virtual void OnTriggerStay (Collider other)
	{
		//プレイヤーに接触した場合
		if (other.tag == "Player" && !MyException.HasFlag(player.Flags,Flag.Damage))
		{
			// This mirrors the contact handling in OnTriggerEnter, except that while the player
			// has Change, the enemy is thrown along player.dir with force 200 instead of away from
			// the player with force 400.
			Vector3 dir = Vector3.zero;

			//向きを設定
			if (player.Position.x > Position.x){
				dir = Vector3.right;
			} else {
				dir = Vector3.left;
			}

			//プレイヤーフラグ
			if (!MyException.HasFlag(player.Flags,Flag.Change))
			{
				//ボムは接触ダメージを与えない
				if (パラメータ種類 != EnemyType.ボム)
				{
					//できるならダメージ
					player.CacheGameObject.SendMessage ("EnemyDamage" , Params.contact , SendMessageOptions.RequireReceiver);
				}

				if (NGUIManager.HP > 0)
				{
					//やられた方向に
					MyException.ZRoteBlowOff(player.CacheGameObject,dir + Vector3.up,200f);	
					
					//毒グモ以外が
					if (パラメータ種類 != EnemyType.毒グモ)
					{
						if (パラメータ種類 != EnemyType.ボム)
						{
							//体を反らせる
							MyException.ZRoteBlowOff(CacheGameObject,-dir + Vector3.up,100f);
						}
					}
				}
			}
			
			//変身中だったら
			else
			{
				//毒グモ以外が
				if (パラメータ種類 != EnemyType.毒グモ)
				{
					if (パラメータ種類 != EnemyType.ボム)
					{
						//逆に倒される
						MyException.ZRoteBlowOff(CacheGameObject,player.dir + Vector3.up,200f);	
					}
				}				
			}
		}
	}

	//視認判定
	protected virtual void Check ()
	{
		// The visibility test runs only on even frames; on odd frames update keeps its last value.
		int frame = Time.frameCount % 2;

		if (frame == 0)
		{
			//敵の座標
			Vector3 epoint = Singleton<MainCamera>.Instance.camera.WorldToScreenPoint(Position);

			//プレイヤーの座標
			Vector3 ppoint = Singleton<MainCamera>.Instance.camera.WorldToScreenPoint(player.Position);

			//距離を取得
			float x = Mathf.Abs(ppoint.x - epoint.x);

			//画面の横幅ならが片方フレームかける
			if (x <= Screen.width)
			{
				// The enemy is active when its horizontal screen-space gap to the player is at
				// most one screen width; for example, a 1280-pixel-wide screen allows up to 1280
				// pixels on either side.
				update = true;
			}

			else
			{
				update = false;
			}

			// Screen y is measured up from the bottom edge, so an enemy projected 300 pixels or
			// less above the bottom is deactivated.
			if (epoint.y <= 300f)
			{
				CacheGameObject.SetActive (false);
			}
		}
	}

	protected IEnumerator DamageEffect()
	{
		// Places the damage overlay one unit forward or back along local z, depending on which way
		// the enemy faces.
		if (CacheTransform.right.x < 0f)
		{
			damage_effect.transform.localPosition = Vector3.forward;
		}
		
		else
		{
			damage_effect.transform.localPosition = Vector3.back;
		}
		
		yield return null;
		
		anima.StopAndResetFrame();
		
		float addtime = 0f;
		
		float interval = 0.2f;
		
		MyException.SetColor(damage_effect,1f);
		
		// Passes SetColor a value that falls linearly from 1 to 0 over 0.2 seconds (for example
		// 0.5 after 0.1 seconds); the set to 0 afterwards pins the end value.
		while(addtime <= interval)
		{
			addtime += Time.deltaTime;
			MyException.SetColor(damage_effect,Mathf.Lerp(1,0,addtime/interval));
			yield return null;
		}
		
		MyException.SetColor(damage_effect,0);
		
		yield return null;
	}

	protected void DeathCheck()
	{
		if (HP <= 0)
		{
			// Skeleton soldiers only stop their legacy animation here: no score, coins or fade
			// happen for them.
			if (パラメータ種類 == EnemyType.スカルソルジャー)
			{
				CacheGameObject.animation.Stop();
				return;
			}

			if (パラメータ種類 == EnemyType.毒グモ)
			{
				MyException.SetActive(CacheGameObject.GetComponent<PoisonSpider>().yarn,false);
			}

			//プレイヤーにスコアを追加（同じ階層の分だけ処理されます。総計で追加されます。）
			player.SendMessage ("AddScore" , Params.score,SendMessageOptions.RequireReceiver);

			StartCoroutine ("SubAlpha");
		}
	}

	//だんだん消えてころ捨てコイン生成するよ
	protected IEnumerator SubAlpha()
	{
		//吹っ飛ぶときに重力消したい
		if (CacheGameObject.collider != null)
			CacheGameObject.collider.enabled = false;

		// Turning off the collider and gravity, with Y frozen, keeps the defeated body from
		// falling or colliding while it fades.
		if (CacheGameObject.rigidbody != null)
			MyException.SetGravity(CacheGameObject.rigidbody,false,RigidbodyConstraints.FreezePositionY);

		float addtime = 0f;
		float interval = 0.1f;

		//岩マニュフェスト画面で選択できないからスプライト直接持ちます
		MyException.SetColor(anima.Sprite,1f);

		yield return null;

		//コイン出現音
		AudioController.Play ("コイン出現");
		//やられた時計算
		int count = 設定ファイル.Params[(int)パラメータ種類].coin / 10;

		// Integer division means a coin value of 35 drops 3 coins and anything below 10 drops
		// none. Each coin gets a random sideways speed in [-64, 64] and an upward speed of 192.
		for(int i=0; i<count ; i++)
		{
			//落とす処理
			GameObject coin = ObjectPool.GetGameObject(設定ファイル.Coin,Position);
			coin.rigidbody.velocity = new Vector3(Random.Range(-64f,64f),192,0);
	   }

		while (addtime <= interval)
		{
			addtime += Time.deltaTime;
			MyException.SetColor(anima.Sprite,Mathf.Lerp(1,0,addtime/interval));
			yield return null;
		}

		MyException.SetColor(anima.Sprite,0);
		CacheGameObject.SetActive (false);

		yield return null;
	}

	protected void AttackEffect()
	{	
		// Stopping by name before starting makes a new hit restart the flash from full strength;
		// the name-based start is what lets StopCoroutine find the running flash.
		StopCoroutine ("DamageEffect");
		StartCoroutine ("DamageEffect");

		//スライム系
		if (パラメータ種類.ToString().Contains("スライム"))
		{
			// The enum name test matches both スライム and ゴールドスライム.
			anima.animation.Play ("敵攻撃_剣");
		}
	}

	protected void TreadEffect()
	{
		StopCoroutine ("DamageEffect");
		StartCoroutine ("DamageEffect");

		//スライム系
		if (パラメータ種類.ToString().Contains("スライム"))
		{
			anima.animation.Play ("敵攻撃_踏み");
		}
	}
	
	protected void AttackEffectCompleted()
	{
		// Builds the move clip's name from the enum name, not from Params.name.
		if (!anima.IsPlaying (パラメータ種類.ToString() + "移動"))
		{
			anima.Play (パラメータ種類.ToString() + "移動");	
		}
		
		StopCoroutine ("DamageEffect");
		
		MyException.SetColor(damage_effect,0);
	}
}

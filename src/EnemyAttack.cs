/*
 * Moves a pooled enemy projectile along Dir on every unpaused Update. It returns to the pool seven
 * seconds after launch or when it touches ground or a wall, and hitting the player deals Power and
 * knocks them back.
 */
using UnityEngine;

public class EnemyAttack : BaseObject {

	/// <summary>
	/// 敵の攻撃オブジェクト
	/// UnityEditorからアタッチ/// </summary>
	[SerializeField, Header("敵の攻撃オブジェクト", "UnityEditorからアタッチ")]
	string header1;

	// 速度
	[MyRange (10,300)]
	public int speed;

	//向き
	Vector3 dir;

	//カメラ変数
	Camera camera;

	//消去
	bool destroy;

	//時間
	float addtime;

	//初期化
	protected override void Awake ()
	{
		base.Awake ();

		camera = Singleton<MainCamera>.Instance.camera;
	}

	//ダメージ
	public int Power { get; set;}

	//向きプロパティ
	public Vector3 Dir
	{
		get
		{ 
			return dir; 
		}
		set 
		{ 
			dir = value;
			// Only an x of exactly -1 turns it 180 degrees; every other direction faces 0.
			Rote = Quaternion.Euler(0f,dir.x == -1f ? 180:0,0f);	
		}
	}

	void Update () 
	{
		//ポーズ状態
		if (PauseManager.Pause)
			return;

		if (!destroy)
		{
			//移動
			Position += Dir * Time.deltaTime * speed;

			addtime += Time.deltaTime;

			//7秒経ったら消えるよ
			if (addtime >= 7f)
			{
				addtime = 0f;

				destroy = true;
			}
		}

		else
		{
			// The release happens one Update after the timeout is reached, and the flag is cleared
			// first so that a reused object starts moving again.
			destroy = false;
			ObjectPool.ReleaseGameObject(CacheGameObject);
		}
	}

	void OnTriggerEnter (Collider other) 
	{
		if (other.tag == "Player")
		{
			//プレイヤーフラグ
			if (!MyException.HasFlag (other.GetComponent<Player>().Flags , Flag.Change | Flag.Damage))
			{
				//Messageにはany型なので何型でも対応できます
				other.SendMessage ("EnemyDamage" , Power , SendMessageOptions.RequireReceiver);

				MyException.ZRoteBlowOff(other.gameObject,Dir + Vector3.up,250f);
			}
		}

		else if (other.tag == "Ground" || other.tag == "Wall")
		{
			ObjectPool.ReleaseGameObject(CacheGameObject);
		}

		else if (other.tag == "Reflection")
		{
			// This flips the field directly rather than going through the Dir setter, so the
			// facing rotation stays as it was.
			dir *= -1;
		}
	}
}

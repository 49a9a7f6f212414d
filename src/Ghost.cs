/*
 * Moves a ghost along its own right axis while Check sets update, and deactivates it once it is
 * more than 128 pixels past either screen edge.
 */
using UnityEngine;
public class Ghost : EnemyBase {

	/// <summary>
	/// ゴーストのオブジェクト
	/// UnityEditorからアタッチ/// </summary>
	[SerializeField, Header("ゴーストのオブジェクト", "UnityEditorからアタッチ")]
	string header2;

	//速度
	[MyRange (10,300)]
	public int speed;

	public override void Init () 
	{
	}

	public override void Rote (Quaternion rote)
	{
		Rotation = rote;
	}

	//毎フレーム
	public override void UpdateCell ()
	{
		base.Check ();
		
		if (!update)//画面外だったら
			return;
		
		Position += CacheTransform.right * Time.deltaTime * speed;

		//場外に出たら消えるよ
		Vector3 vec = Camera.main.WorldToScreenPoint(Position);
		
		if (vec.x >= Screen.width + 128 || vec.x < -128)
		{
			CacheGameObject.SetActive(false);
		}
	}

	protected override void OnTriggerEnter (Collider other) 
	{
		// Runs the shared hit handling first, then deals contact damage a second time and throws
		// the player opposite player.dir.
		base.OnTriggerEnter(other);
		
		//プレイヤーにあたった
		if (other.tag == "Player")
		{
			player.CacheGameObject.SendMessage("EnemyDamage",Params.contact,SendMessageOptions.RequireReceiver);
			
			//プレイヤーを吹き飛ばす
			MyException.ZRoteBlowOff(player.CacheGameObject,-player.dir + Vector3.up,300f);
		}
	}
}

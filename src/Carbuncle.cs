/*
 * Turns each fire projectile that enters its trigger around: a Rotation whose y component is 0
 * becomes a 180-degree turn, and any other value is reset to 0.
 */
using UnityEngine;
public class Carbuncle : EnemyBase {

	public override void Rote (Quaternion rote)
	{
		Rotation = rote;
	}

	void OnTriggerEnter(Collider other) 
	{
		//あたった物体のタグが火だったら
		if (other.tag == "火")
		{
			//あたった火の弾の実体を取得
			MagicBase f = other.GetComponent<MagicBase>();

			//取得した火の弾を反射
			f.Rotation = Quaternion.Euler(0f,(f.Rotation.y == 0f ? 180:0),0f);
		}
		
	}
}

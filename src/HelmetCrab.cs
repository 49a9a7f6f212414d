/*
 * Enemy whose empty collision overrides replace the EnemyBase collision handling, so contact
 * matters only through triggers. Whenever a collider tagged PlayerFoot enters or stays in the
 * trigger while the player's flags lack Flag.Change, the player object is sent EnemyDamage with
 * Params.contact. This repeats on every physics step the overlap lasts.
 */
using UnityEngine;

/// <summary>
/// ヘルメットクラブ
/// </summary>
public class HelmetCrab : EnemyBase
{
	/// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
    }

	/// <summary>
    /// 回転
    /// </summary>
    /// <param name="rote"></param>
    public override void Rote(Quaternion rote)
    {
        Rotation = rote;
    }

    protected override void OnCollisionEnter(Collision collision)
    {
    }

	private void OnCollisionStay(Collision collision)
	{
	}

	protected override void OnTriggerEnter(Collider other)
	{
		// プレイヤーの足の部分が接触した場合はダメージを受ける
		if(other.tag == "PlayerFoot" && !MyException.HasFlag(player.Flags, Flag.Change))
		{
			player.CacheGameObject.SendMessage("EnemyDamage", Params.contact, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected override void OnTriggerStay(Collider other)
	{
		// プレイヤーの足の部分が接触した場合はダメージを受ける
		if(other.tag == "PlayerFoot" && !MyException.HasFlag(player.Flags, Flag.Change))
		{
			player.CacheGameObject.SendMessage("EnemyDamage", Params.contact, SendMessageOptions.DontRequireReceiver);
		}
	}
}

using UnityEngine;

/// <summary>
/// プレイヤーの攻撃（Sword1。ロッド）
/// </summary>
public class Sword1: AttackBase
{
	private Transform player;
	/// <summary>
	/// 画像の設定。死亡している時間が「点滅」するように設定する。
	/// </summary>
	private bool setsprite;

	/// <summary>
	/// オブジェクトの初期化
	/// </summary>
	public override void Init ()
	{
		this.player = GameObject.FindGameObjectWithTag("Player").transform;
	}

	/// <summary>
	/// ゲーム開始時に攻撃の準備。
	/// </summary>
	public override void GameStart ()
	{
	}

	/// <summary>
	/// 剣の更新処理
	/// </summary>
	public override void Run ()
	{
	}

	/// <summary>
	/// 画像を点滅
	/// </summary>
	private void SetTexture()
	{
        this.setsprite = !this.setsprite;
		// Alternates between the base sprite and its "(白)" variant on each call.
		CacheSprite.SetSprite(this.setsprite? this.CacheSpriteName+"(白)": this.CacheSpriteName);
	}

	/// <summary>
	/// 剣を使用済みに
	/// </summary>
	public void OffEnable()
	{
		this.isEnable = false;

		this.setsprite = false;
		// Tells the player the sword is done; DontRequireReceiver avoids an error if no handler
		// exists.
		this.player.SendMessage("OffAttack", SendMessageOptions.DontRequireReceiver);

	}

}

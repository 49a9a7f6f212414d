using UnityEngine;

/// <summary>
/// 魔法オーブの宝箱(当たり判定をEventGameManagerに送る)
/// </summary>
public class MagicOrbBox : MonoBehaviour
{
	public EventGameManager manager;

	/// <summary>
	/// トリガー接触時に呼ばれる
	/// </summary>
	/// <param name="other">接触オブジェクト</param>
	private void OnTriggerEnter(Collider other)
	{
		manager.SendMessage("MagicOrbBoxEnter", other);
	}
}

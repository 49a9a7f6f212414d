using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// プレイヤーの攻撃処理を管理するスクリプト
/// </summary>
public class PlayerAttack : MonoBehaviour
{
	/// <summary>
	/// けんリスト
	/// </summary>
    private List<AttackBase> attacklist = new List<AttackBase>();
	private AttackBase attack;

    private void Awake()
    {
        // Children are ordered by name, so the list index follows the sword level given by the
        // child names.
        foreach ( Transform t in transform.Cast<Transform>().OrderBy(t => t.name) )
        {
            this.attacklist.Add( t.GetComponent<AttackBase>() );
        }
    }

	/// <summary>
	/// 攻撃初期化（まだ使用されてない状態に）
	/// </summary>
	public void Init()
	{
		for(int i = 0; i < attacklist.Count; ++i)
		{
			attacklist[i].Init();
		}
	}

	/// <summary>
	/// ゲーム開始時
	/// </summary>
    public void GameStart()
    {
		for(int i = 0; i < attacklist.Count; ++i)
		{
			attacklist[i].GameStart();
		}
    }

	/// <summary>
	/// けんを作成
	/// </summary>
	/// <param name="number">Number.</param>
    public void Create(int number)
    {
        // Number comes from sword level, plus 5 when transformed; no range check is made.
        this.attacklist[number].isEnable = true;
    }

	/// <summary>
	/// けんの更新
	/// </summary>
    public void Run()
    {
    }
}

/*
 * Holds the player's magic: Awake gathers the AttackBase on each child in name order, and Init,
 * GameStart and Run are passed to every one of them. Casting goes through the separate cane array
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class PlayerMagic : MonoBehaviour
{
	/// <summary>
	/// ケーン
	/// </summary>
	public Cane[] cane;

    private List<AttackBase> magiclist = new List<AttackBase>();
    private Transform player;
    private void Awake()
    {
        foreach ( Transform t in transform.Cast<Transform>().OrderBy(t => t.name))
        {
            this.magiclist.Add( t.GetComponent<AttackBase>() );
        }
        this.player = GameObject.FindGameObjectWithTag("Player").transform;
    }

	/// <summary>
	/// 攻撃初期化（まだ使用されてない状態に）
	/// </summary>
	public void Init()
	{
		for(int i = 0; i < magiclist.Count; ++i)
		{
			magiclist[i].Init();
		}
	}

	/// <summary>
	/// ゲーム開始時
	/// </summary>
	public void GameStart()
	{
		for(int i = 0; i < magiclist.Count; ++i)
		{
			magiclist[i].GameStart();

		}
	}

    /// <summary>
    /// number is the selection from Player, from 0 to max_magic, so cane needs max_magic + 1
    /// entries. Transformed casts call OnChangeMagic instead of enabling the cane.
    /// </summary>
    public void Create(int number, bool change)
    {
        if(!change)
            cane[number].isEnable = true;
        else
            cane[number].OnChangeMagic();
    }

	public void Run()
	{
		for(int i = 0; i < magiclist.Count; ++i)
		{
			magiclist[i].Run();
		}
	}
}

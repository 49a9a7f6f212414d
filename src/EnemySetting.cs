/*
 * ScriptableObject asset that lists per-enemy parameters and a coin prefab, both exposed
 * read-only. Each EnemyParameters entry carries health, damage values, rewards and a flag set of
 * the ways the enemy can be defeated.
 */
using UnityEngine;
using System;

/// <summary>
/// ユニット毎のステータスを設定し、保存する
/// </summary>
public class EnemySetting : ScriptableObject
{
    [SerializeField]
    private EnemyParameters[] 敵パラメータ;

    [SerializeField]
    private GameObject コイン;

    public EnemyParameters[] Params { get { return 敵パラメータ; } }

    public GameObject Coin { get { return コイン; } }
}

[System.Serializable]
public class EnemyParameters
{
    public string name; //名前

    public int hp; //体力

    public int attack; //主に飛び道具系の攻撃力

    public int contact; // 接触判定のダメージ

    [EnumFlags]
    public AttackFlag 倒し方;

    public int score; //倒したときに手に入る得点

    public int coin; //倒したときに手に入るコイン枚数

    [Flags]
    public enum AttackFlag
    {
        剣 = 0x01,
        踏み = 0x02,
        火 = 0x04,
        氷 = 0x08,
        土 = 0x10,
        /// <summary>
        /// Combines all five single-bit flags into 0x1F. Because each flag is its own bit, any
        /// subset has a unique value: sword plus fire is 0x05.
        /// </summary>
        全部 = 剣 | 踏み | 火 | 氷 | 土,
    }
}

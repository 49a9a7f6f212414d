/*
 * ScriptableObject asset holding the stage column count, marked MyRange(30, 100), and a list of
 * gimmick numbers, both read-only.
 */
using UnityEngine;

internal class StageSetting : ScriptableObject
{
    [SerializeField, MyRange(30, 100)]
    private int ステージ列;
    public int Column
    {
        get { return ステージ列; }
    }

    [SerializeField]
    private int[] ギミック番号;
    public int[] GimmickID
    {
        get { return ギミック番号; }
    }
}

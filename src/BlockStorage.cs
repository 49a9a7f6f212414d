/*
 * ScriptableObject asset that holds groups of prefabs, one BlockType per group, and exposes each
 * group's prefab array read-only.
 */
using UnityEngine;

//プレハブを1マス単位で保存できるScriptableObjectを作る
internal class BlockStorage : ScriptableObject
{
    [System.Serializable]
    public class BlockType
    {
        [SerializeField]
        GameObject[] block;

        public GameObject[] Block //blockの取得
        {
            get { return block; }
        }
    }

    public BlockType[] ブロックの種類;
}

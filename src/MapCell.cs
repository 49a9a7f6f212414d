/*
 * One grid cell of the map editor, wrapping a tk2d sprite. It caches its GameObject and Transform
 * in Awake and routes its transform properties through those caches. It also keeps a cell ID and
 * the block ID whose sprite it shows. The transform properties and CellID use the caches, so they
 * must not be used before Awake has run.
 */
using UnityEngine;

//マップエディタで使うビルド後に不要なスクリプト
public class MapCell : MonoBehaviour 
{
    public tk2dSprite block;
    private int cellid; //セルのID

    //キャッシュ用
    public GameObject CacheGameObj { get; private set; }
    public Transform CacheTransfrom { get; private set; }
    public Transform Parent
    {
        get { return this.CacheTransfrom.parent; }
        set { this.CacheTransfrom.parent = value; }
    }
    public Vector3 Position
    {
        get { return this.CacheTransfrom.position; }
        set { this.CacheTransfrom.position = value; }
    }
    public Vector3 LocalPosition
    {
        get { return this.CacheTransfrom.localPosition; }
        set { this.CacheTransfrom.localPosition = value; }
    }
    public Vector3 Scale
    {
        get { return this.CacheTransfrom.localScale; }
        set { this.CacheTransfrom.localScale = value; }
    }
    /// <summary>
    /// This is the local rotation, not the world rotation.
    /// </summary>
    public Quaternion Rotation
    {
        get { return this.CacheTransfrom.localRotation; }
        set { this.CacheTransfrom.localRotation = value; }
    }
    public int CellID
    {
        get { return cellid; }
        set
        {
            cellid = value;
            // Each set appends to the object name, so setting 3 and then 5 leaves both suffixes,
            // "_3_5".
            CacheGameObj.name += "_" + cellid;
        }
    }
    /// <summary>
    /// Only SetBlock changes this value, and it keeps the requested number even when the sprite
    /// falls back.
    /// </summary>
    public int BlockID { get; private set; }

    void Awake()
    {
        CacheGameObj = this.gameObject;
        CacheTransfrom = this.transform;
    }

    public void Init()
    {
    }

    //プレハブのブロック
    public void SetBlock(int blockid)
    {
        BlockID = blockid;

        var name = new System.Text.StringBuilder();
        name.Append("ブロック");
        // "d2" pads to at least two digits, so 7 gives "ブロック07" and 123 gives "ブロック123".
        name.Append(blockid.ToString("d2"));

        //スプライトを変更
        if (!block.SetSprite(name.ToString()))
            block.SetSprite("ブロック00");
    }
}

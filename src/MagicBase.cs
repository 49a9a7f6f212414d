/*
 * A base component for magic projectiles. Awake caches the object, the transform, the starting
 * local position and the tk2dSprite with its current sprite name, and the position, rotation and
 * parent properties read and write through that cached transform. Subclasses override Init,
 * GameStart, Run and SetParam, which do nothing here. IsEnable is a plain settable flag that
 * MagicFire clears when it releases itself.
 */
using UnityEngine;

public class MagicBase : MonoBehaviour 
{
    //==========================================//
    //                                          //
    //                   編集可能               //
    //                                          //
    //==========================================//

    //威力
    [SerializeField]
    private int power;


    //==========================================//
    //                                          //
    //                   プロパティ             //
    //                                          //
    //==========================================//

    //ゲームオブジェクト
    public GameObject CacheGameObject { get; protected set; }

    //トランスフォーム
    public Transform  CacheTransform  { get; protected set; }

    //スプライト
    public tk2dSprite CacheSprite     { get; protected set; }

    //スプライトの名前
    public string CacheSpriteName     { get; protected set; }


    //一番最初に居たポック
    public Vector3 InitPos            { get; protected set; }

    //親子付
    public Transform Parent { get { return CacheTransform.parent; } set { CacheTransform.parent = value; } }
        
    //ワールド座標
    public Vector3 Position { get { return CacheTransform.position; } set { CacheTransform.position = value; } }

    //ローカル座標
    public Vector3 LocalPosition { get { return CacheTransform.localPosition; } set { CacheTransform.localPosition = value; } }

    //回転
    public Quaternion Rotation { get { return CacheTransform.localRotation; } set { CacheTransform.localRotation = value; } }

    //威力
    public int Power { get { return power; } protected set { power = value; } }

    //発射しているか
    public bool IsEnable { get; set; }
    //==========================================//
    //                                          //
    //                   初期化                 //
    //                                          //
    //==========================================//

    //初期化処理
    void Awake () 
    {
        // Every transform property dereferences CacheTransform, so none of them may be used before
        // this Awake has run.
        CacheGameObject = gameObject;
        CacheTransform  = transform;
        // InitPos is the local position at Awake, taken before anything moves the object.
        InitPos         = CacheTransform.localPosition;
        CacheSprite     = CacheGameObject.GetComponent<tk2dSprite>();
        // A tk2dSprite must be on the same object, and the recorded name is that of the sprite
        // shown at Awake.
        CacheSpriteName = CacheSprite.GetCurrentSpriteDef().name;
    }

    //==========================================//
    //                                          //
    //                   その他処理             //
    //                                          //
    //==========================================//

    public virtual void Init() { }

    //スタート
    public virtual void GameStart() { }

    //マジック処理
    public virtual void Run() { }

    //パラメータ(プレイヤーのベクトル方向を受け取る)
    public virtual void SetParam(Vector3 player_dir) { }
}

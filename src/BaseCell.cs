using UnityEngine;

/// <summary>
/// 全てのステージオブジェクトの基礎
/// </summary>
public class BaseCell : MonoBehaviour
{

	/// <summary>
	/// GameObjectを表す
	/// </summary>
	/// <value>The cache game object.</value>
    public GameObject CacheGameObject { get; private set; }

	/// <summary>
	/// 座標軸を表す
	/// </summary>
	/// <value>The cache transform.</value>
    public Transform CacheTransform { get; private set; }

	/// <summary>
	/// 始め位置を決める
	/// </summary>
	/// <value>The init position.</value>
	public Vector3 InitPos { get; private set; }

	/// <summary>
	/// 始めのローカル位置
	/// </summary>
	/// <value>The init local position.</value>
	public Vector3 InitLocalPos { get; private set; }

	/// <summary>
	/// 親が持っているオブジェクトを取得
	/// </summary>
	/// <value>The parent.</value>
	public Transform Parent { 
        get { return CacheTransform.parent; }
        set { CacheTransform.parent = value; }
	}

	/// <summary>
	/// 現在位置を取得
	/// </summary>
	/// <value>The position.</value>
    public Vector3 Position { 
        get { return CacheTransform.position; }
        set { CacheTransform.position = value; }
	}

	/// <summary>
	/// ローカル位置を取得
	/// </summary>
	/// <value>The local position.</value>
    public Vector3 LocalPosition
    {
        get { return CacheTransform.localPosition; }
        set { CacheTransform.localPosition = value; }
    }

	/// <summary>
	/// サイズを取得
	/// </summary>
	/// <value>The scale.</value>
    public Vector3 Scale {
        get { return CacheTransform.localScale; }
        set { CacheTransform.localScale = value; }
	}

	/// <summary>
	/// ローカル回転を取得
	/// </summary>
	/// <value>The rotation.</value>
    public Quaternion Rotation {
        get { return CacheTransform.localRotation; }
        set { CacheTransform.localRotation = value; }
	}

    private int cellid;
	/// <summary>
	/// ステージブロックのID
	/// </summary>
	/// <value>The block I.</value>
    public int BlockID { get; set; }

    /// <summary>
    /// マップIDの0ミソで置換したもの
    /// </summary>
    /// <value>The cell I.</value>
    public int CellID {
        get
        {
            return this.cellid;
        }
        set
        {
            this.cellid = value;
            // Each set appends "_" and the ID to the name, so setting it twice stacks suffixes
            // such as "Block_3_3".
            this.CacheGameObject.name = this.CacheGameObject.name +"_"+ value;
        }
    }

	/// <summary>
	/// ステージ初期化
	/// </summary>
    protected virtual void Awake()
    {
		// Cached in Awake so subclasses and other scripts can use them before Start.
		this.CacheGameObject = gameObject;
        this.CacheTransform = transform;
    }

	protected virtual void Start()
	{
		// Captured in Start, after any placement done in Awake, so it records the spawned
		// position.
		this.InitPos = this.CacheTransform.position;
		this.InitLocalPos = this.CacheTransform.localPosition;
	}


	public virtual void Init()
	{
	}

	public virtual void Rote(Quaternion rote)
	{

	}

	public virtual void EndInit()
	{

	}

	public virtual void UpdateCell()
	{
	}

	//ポーズ中かの結果を返す
	protected bool Pause()
	{
		return PauseManager.Pause;
	}
}

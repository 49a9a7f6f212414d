/*
 * Stores its own GameObject and Transform in Awake so that subclasses reach them without lookups.
 * Position and Rote read and write the world position and local rotation through the stored
 * Transform.
 */
using UnityEngine;

/// <summary>
/// GameObjectとTransformをキャッシュするオブジェクトの基礎
/// </summary>
public class BaseObject : MonoBehaviour
{
    /// <summary>
    /// GameObjectを表す
    /// </summary>
    public GameObject CacheGameObject { get; private set; }

    /// <summary>
    /// 座標軸を表す
    /// </summary>
    public Transform CacheTransform { get; private set; }

    /// <summary>
    /// 現在位置を取得
    /// </summary>
    public Vector3 Position
    {
        get { return CacheTransform.position; }
        set { CacheTransform.position = value; }
    }

    /// <summary>
    /// ローカル回転を取得
    /// </summary>
    public Quaternion Rote
    {
        get { return CacheTransform.localRotation; }
        set { CacheTransform.localRotation = value; }
    }

    /// <summary>
    /// Subclasses that override Awake must call base.Awake; otherwise CacheTransform stays null and
    /// Position and Rote throw.
    /// </summary>
    protected virtual void Awake()
    {
        this.CacheGameObject = gameObject;
        this.CacheTransform = transform;
    }
}

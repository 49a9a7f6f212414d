/*
 * Base component for attacks. Awake caches the object, its transform, its starting local position,
 * its tk2dSprite and that sprite's current name. The property wrappers then read or write through
 * the cached transform. Subclasses override the empty Init, GameStart and Run hooks. The isEnable
 * setter either plays a legacy Animation or puts the cached sprite back.
 */
using UnityEngine;

public class AttackBase : MonoBehaviour {

    [SerializeField]
    private int power;

    private bool isenable;

    public GameObject CacheGameObject
    {
        get;
        protected set;
    }

    public Transform CacheTransform
    {
        get;
        protected set;
    }

    public tk2dSprite CacheSprite
    {
        get;
        protected set;
    }

    public string CacheSpriteName
    {
        get;
        protected set;
    }

    public Vector3 InitPos
    {
        get;
        protected set;
    }

    public Transform Parent
    {
        get
        {
            return CacheTransform.parent;
        }
        set
        {
            CacheTransform.parent = value;
        }
    }

    public Vector3 Position
    {
        get
        {
            return CacheTransform.position;
        }
        set
        {
            CacheTransform.position = value;
        }
    }

    public Vector3 LocalPosition
    {
        get
        {
            return CacheTransform.localPosition;
        }
        set
        {
            CacheTransform.localPosition = value;
        }
    }

    /// <summary>
    /// Reads and writes localRotation, not the world rotation.
    /// </summary>
    public Quaternion Rotation
    {
        get
        {
            return CacheTransform.localRotation;
        }
        set
        {
            CacheTransform.localRotation = value;
        }
    }

    public int Power
    {
        get
        {
            return power;
        }
        protected set
        {
            power = value;
        }
    }

    public bool isEnable
    {
        get
        {
            return isenable;
        }
        set
        {
            isenable = value;
            // Enabling plays the object's legacy Animation unless it is already playing. Disabling
            // resets the sprite to the name cached in Awake, which undoes swaps such as the one
            // CaneFire.Set makes. Enabling an object with no Animation does the same reset.
            if (isenable && CacheGameObject.animation != null)
            {
                if (!CacheGameObject.animation.isPlaying)
                {
                    CacheGameObject.animation.Play();
                }
            }
            else
            {
                CacheSprite.SetSprite(CacheSpriteName);
            }
        }
    }

    void Awake()
    {
        CacheGameObject = gameObject;
        CacheTransform = transform;
        // Captured once, before anything moves the object, so InitPos keeps the local position the
        // object started at.
        InitPos = CacheTransform.localPosition;
        // Needs a tk2dSprite on the same object; without one the next line fails.
        CacheSprite = CacheGameObject.GetComponent<tk2dSprite>();
        CacheSpriteName = CacheSprite.GetCurrentSpriteDef().name;
    }

    public virtual void Init() { }

    public virtual void GameStart() { }
    
    public virtual void Run() { }
}

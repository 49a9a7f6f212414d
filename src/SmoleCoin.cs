/*
 * Pooled small coin that falls under gravity, bounces off walls along the contact normal and
 * settles as a frozen trigger on reaching Ground. Once settled it waits 7 seconds, blinks for 3
 * seconds through SubAlpha and is returned to ObjectPool. A falling coin is returned once its
 * screen y drops to 300 pixels or lower, and a Player-tagged trigger returns it after sending
 * ItemGet. OnDisable restores layer, collider, gravity and colour so a reused coin starts fresh.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 小さいコイン
/// </summary>
public class SmoleCoin : BaseObject
{
	public tk2dSprite coin;
	private float addtime;
	private Camera camera;
	private bool delete;

	private void OnDisable()
	{
		addtime = 0;
		delete = false;
		gameObject.layer = LayerMask.NameToLayer("SmoleCoin");
		collider.enabled = true;
		collider.isTrigger = false;
		MyException.SetGravity(rigidbody, true, RigidbodyConstraints.FreezePositionY);
		MyException.SetColor(coin, 1f);
	}

	/// <summary>
    /// 初回処理ここから
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
		camera = Singleton<MainCamera>.Instance.camera;
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
		Vector3 screen_point = camera.WorldToScreenPoint(Position);
		// useGravity is cleared by the Ground contact below, which makes it the marker of a
		// settled coin here.
		if (!rigidbody.useGravity)
		{
			// While blinking, SubAlpha counts the time.
			if (!delete) addtime += Time.deltaTime;
			if(addtime >= 7 && !delete)
			{
				delete = true;
				StartCoroutine("SubAlpha");
			}
		}
		// 画面の一定位置より下に落ちると消える
		else if(screen_point.y <= 300)
		{
			ObjectPool.ReleaseGameObject(CacheGameObject);
		}
    }

	IEnumerator SubAlpha()
	{
		// addtime restarts from zero as the blink clock. Alpha is 0 on even frame counts and 1 on
		// odd ones, so the coin flickers every rendered frame until more than 3 seconds pass.
		addtime = 0;
		float frame = 0;
		float interval = 3;
		while (addtime <= interval)
		{
			addtime += Time.deltaTime;
			frame++;
			MyException.SetColor(coin, frame % 2 == 0 ? 0 : 1);
			yield return null;
		}
		ObjectPool.ReleaseGameObject(CacheGameObject);
		yield return null;
	}

	/// <summary>
    /// 衝突時に呼ばれる
    /// </summary>
    /// <param name="collision">衝突したオブジェクトの情報</param>
    private void OnCollisionEnter(Collision collision)
    {
        ContactPoint[] contactpoint = collision.contacts;
        for (int i = 0; i < contactpoint.Length; i++)
        {
            // 衝突したオブジェクトのレイヤーが壁だった場合
            var layer = contactpoint[i].otherCollider.gameObject.layer;
            if (layer == LayerName.Ground)
            {
                gameObject.layer = LayerName.Default;
                collider.isTrigger = true;
                rigidbody.useGravity = false;
                rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                break;
            }
            if (layer == LayerName.Wall)
            {
                rigidbody.velocity = contactpoint[i].normal * 100f;
                break;
            }
        }
    }

    /// <summary>
    /// トリガー接触時に呼ばれる
    /// </summary>
    /// <param name="other">接触オブジェクト</param>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && collider.enabled)
        {
            CacheGameObject.collider.enabled = false;
			// Only a collider named Player receives ItemGet, though any Player-tagged collider
			// still removes the coin.
			if(other.name == "Player")
			{
				other.SendMessage("ItemGet", ItemType.コイン小);
			}
			ObjectPool.ReleaseGameObject(CacheGameObject);
        }
    }

    private void FixedUpdate()
    {
    }
}

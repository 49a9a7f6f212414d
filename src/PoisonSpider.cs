/*
 * Enemy that drops from its start position until it lands on a Ground-layer collider or reaches a
 * fixed depth, rests 3 seconds, climbs back to its start, then idles for interval seconds before
 * dropping again. frame holds elapsed seconds and is reset at each change of phase, and down, stay
 * and up are switched by these steps. A Player-tagged trigger cuts any phase short and starts the
 * climb.
 */
using UnityEngine;

/// <summary>
/// ポイズンスパイダー
/// </summary>
public class PoisonSpider : EnemyBase
{
    /// <summary>
    /// イビルハンドのオブジェクト
    /// </summary>
    [SerializeField, Header("イビルハンドのオブジェクト", "UnityEditorからアタッチ")]
    private string header2;

    public tk2dSprite yarn;

    /// <summary>
    /// スピード
    /// </summary>
    [MyRange(10, 300)]
    public int speed;

    /// <summary>
    /// 止まっている時間
    /// </summary>
    [MyRange(1, 300)]
    public int interval;

    /// <summary>
    /// 移動するためのゴールの場所
    /// </summary>
    private Vector3 target;

    /// <summary>
    /// 攻撃エフェクトの座標
    /// </summary>
    private Transform damage_pos;

    private Transform yarn_transform;

    /// <summary>
    /// 上昇中
    /// </summary>
    private bool up;

    private bool down;

    private bool stay;

    /// <summary>
    /// 動きの時間
    /// </summary>
    private float frame;

	/// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
		damage_pos = damage_effect.transform;

		yarn.transform.parent = Parent;

		down = true;

		// Lowest point of the drop is 448 units below StageManager.LeftUpPoint, and only its y is
		// compared.
		target = Singleton<StageManager>.Instance.LeftUpPoint + Vector3.down * 448;
    }

    /// <summary>
    /// 初期化終了
    /// </summary>
    public override void EndInit()
    {
		LocalPosition += Vector3.back * 0.1f;
    }

    /// <summary>
    /// ステージ更新
    /// </summary>
    public override void UpdateCell()
    {
        // 描画状態によって更新か削除かを判定
        Check();
        if (!update)
        {
            return;
        }

		frame += Time.deltaTime;

		// 静止
		if (frame >= interval && !down && !up && !stay)
		{
			frame = 0;
			down = true;
		}
		// 足場に降りる処理
		if (down)
		{
			// レイキャストした場所の座標が地面オブジェクトだったら出現する処理にいく
			RaycastHit hit;
			// A 33-unit probe straight down finds a Ground-layer collider beneath. Landing sets
			// stay, which skips the descent step below in the same frame.
			if (Physics.Linecast(Position, Position + Vector3.down * 33, out hit) && hit.collider != null && hit.collider.gameObject.layer == LayerName.Ground)
			{
				frame = 0;
				down = false;
				stay = true;
			}
			if (!stay)
			{
				Position += Vector3.down * speed * Time.deltaTime;
				if (Position.y <= target.y)
				{
					frame = 0;
					down = false;
					stay = true;
				}
			}
		}
		// 下に降りて3秒経ったら上昇に切り替える
		if(stay && frame >= 3)
		{
			stay = false;
			frame = 0;
			up = true;
		}

		// 初期位置に向かって上昇する
		if (up)
		{
			// Lerping toward a point 10 units above InitPos lets y actually reach InitPos. t is
			// frame / 20, so after 2 seconds each frame closes 10% of the remaining gap.
			Position = Vector3.Lerp(Position, InitPos + Vector3.up * 10, frame / 20f);
			if (Position.y >= InitPos.y)
			{
				frame = 0;
				up = false;
			}
		}
    }

	protected override void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);

		if(other.tag == "Player")
		{
			frame = 0;
			down = false;
			stay = false;
			up = true;
		}
	}
}

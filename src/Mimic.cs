using UnityEngine;

/// <summary>
/// ミミック
/// </summary>
public class Mimic : EnemyBase
{
    /// <summary>
    /// 速度
    /// </summary>
    [MyRange(10, 300)]
    public int speed;

    /// <summary>
    /// 行動間隔
    /// </summary>
    [MyRange(10, 300)]
    public int interval;

    public LayerMask reflect;

	/// <summary>
	/// 移動フラグ
	/// </summary>
	private bool move;

	/// <summary>
	/// 追従するか
	/// </summary>
	private bool follow;

	/// <summary>
	/// 進む行動間隔
	/// </summary>
	private float frame;

	/// <summary>
	/// 追従中の移動
	/// </summary>
	private float follow_time;

   /// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
		// Init leaves move false, so the mimic stays idle until a sword touches it.
		follow = false;
    }

    /// <summary>
    /// 回転
    /// </summary>
    /// <param name="rote"></param>
    public override void Rote(Quaternion rote)
    {
        Rotation = rote;
    }

    /// <summary>
    /// 初期化終了
    /// </summary>
    public override void EndInit()
    {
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

		if(move)
		{
			frame++;
			GroundCheck();
			// interval counts update calls, not seconds. With interval 60 the mimic jumps once
			// every 60 updates.
			if(frame == interval)
			{
				frame = 0;
				// 飛び跳ねる
				rigidbody.velocity = CacheTransform.up * 192;
			}
			// 次移動する座標
			Vector3 area = Position + CacheTransform.right * -(size_x + 1);
			// 次移動する座標の下座標
			Vector3 area_down = area + Vector3.down * 32f;
			// 地面と接触しているか
			if(Physics.Linecast(area, area_down, LayerName.GroundMask))
			{
				// The landing clip plays only when ground lies within 32 units below the point
				// just behind it.
				if(!anima.IsPlaying(Params.name + "着地"))
				{
					anima.Play(Params.name + "着地");
				}
			}
			// The mimic always moves along its facing. Following only turns it and never steers
			// it.
			Position += CacheTransform.right * Time.deltaTime * speed;
		}
    }

	/// <summary>
    /// 地面・壁の判定
    /// </summary>
    private void GroundCheck()
    {
		// 次移動する座標
		MyException.MyLineDrow(CacheGameObject, Position, Position + CacheTransform.right * size_x);
		if (Physics.Linecast(Position, Position + CacheTransform.right * size_x, reflect))
		{
			// 反対方向を向く
			Rotation = Quaternion.Euler(0f, Rotation.y == 0f ? 180 : 0, 0f);
		}
		else
		{
			// The player is checked only when no wall is ahead in this step.
			PlayerFollow();
		}
    }

	/// <summary>
    /// プレイヤー追従
    /// </summary>
    private void PlayerFollow()
    {
        // プレイヤーの方向ベクトル
        Vector3 target_dir = (player.Position - Position).normalized;
		// もし、プレイヤーの座標が自分より高い位置にあったら
		if(player.Position.y > Position.y && follow)
		{
			follow = false;
		}
		// 追従中
		if(follow)
		{
			// プレイヤーの方向を向く
			if (Mathf.FloorToInt(Vector3.Dot(target_dir, CacheTransform.right)) != 0)
			{
				// Dot of two unit vectors floors to 0 except at exactly 1, so the mimic turns only
				// when the player is behind it or straight ahead.
				Rotation = Quaternion.Euler(0f, Mathf.FloorToInt(target_dir.x) == -1 ? 180 : 0, 0f);
			}
		}
		// 追従していない
		else
		{
			follow_time++;
			// 10フレームごとに処理
			if(follow_time % 10 == 0)
			{
				// The counter restarts so the next pause is also ten calls long.
				follow_time = 0;
				follow = true;
			}
		}
    }

	/// <summary>
    /// トリガー接触時に呼ばれる
    /// </summary>
    /// <param name="other">接触オブジェクト</param>
    protected override void OnTriggerEnter(Collider other)
    {
		// 最初にトリガー接触した場合
		if (!move)
		{
			// 剣と接触したらミミックが起動
			if (other.tag == "剣")
			{
				// A sword touch wakes the mimic. Until then the base trigger handling does not
				// run.
				move = true;
				follow = true;
				anima.Play(Params.name + "移動");
			}	
		}
		else
		{
			// Once awake, triggers go to the shared enemy handling.
			base.OnTriggerEnter(other);
		}
    }
}

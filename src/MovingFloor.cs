using UnityEngine;
using System;

/// <summary>
/// 動く床
/// </summary>
public class MovingFloor : BaseCell
{
	public enum MoveDir
    {
        上下,
        左右
    }

    [Serializable]
    public enum Flags
    {
        Moved = 0x1   // 動いている
    }

    /// <summary>
    /// 移動床のオブジェクト
    /// </summary>
    [SerializeField, Header("移動床のオブジェクト", "UnityEditorからアタッチ")]
    private string header1;

    public MoveDir 移動方向;

    [SerializeField, EnumFlags]
    private Flags flags;

    /// <summary>
    /// 移動に使う変数
    /// </summary>
	private Vector3 dir;

	private TagMask tag_mask;

    /// <summary>
    /// 移動ポイント
    /// </summary>
    private Vector3 point;

    /// <summary>
    /// 初期座標
    /// </summary>
    private Vector3 init_pos;

    /// <summary>
    /// 動いていい変数
    /// </summary>
    private bool moved;

    private float addtimne;

    /// <summary>
    /// The floor moves 50 units per second.
    /// </summary>
    float speed = 50;
    float interval = 0.5f;

    /// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
		// Touching anything tagged Ground or Wall sends the floor back.
		tag_mask = TagMask.Ground | TagMask.Wall;
        if (移動方向 == MoveDir.上下)
        {
            dir = CacheTransform.up;
        }
        else
        {
            dir = CacheTransform.right;
        }
        // The turning point is four 64-unit blocks ahead, 256 units from the start.
        point = Position + dir * 64 * 4;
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
    /// ステージ更新
    /// </summary>
    public override void UpdateCell()
    {
        MoveCheck(Position);

        // 移動
        Position += dir * Time.deltaTime * speed;
    }

    /// <summary>
    /// 移動に必要な処理
    /// </summary>
    /// <param name="position"></param>
    private void MoveCheck(Vector3 position)
    {
        if (移動方向 == MoveDir.上下)
        {
            // 移動ポイントに座標が達しているか
            if (point.y <= Position.y && !MyException.HasFlag(flags, Flags.Moved))
            {
                flags |= Flags.Moved;
                dir *= -1f;
            }
            // 初期位置に戻ったか
            else if (InitPos.y >= Position.y && MyException.HasFlag(flags, Flags.Moved))
            {
                flags &= ~Flags.Moved;
                dir *= -1f;
            }
        }
        else
        {
            // 移動ポイントに座標が達しているか
            if (point.x <= Position.x && !MyException.HasFlag(flags, Flags.Moved))
            {
                flags |= Flags.Moved;
                dir *= -1f;
            }
            // 初期位置に戻ったか
            else if (InitPos.x >= Position.x && MyException.HasFlag(flags, Flags.Moved))
            {
                flags &= ~Flags.Moved;
                dir *= -1f;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
		// The match is against the text of the mask, so the collider's tag only has to appear
		// within it. Turning back also switches Moved, so the next turn comes at the other end.
		if(tag_mask.ToString().Contains(collision.collider.tag))
		{
			flags ^= Flags.Moved;
			dir *= -1f;
		}
    }
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゴブリン
/// </summary>
public class Goblin : EnemyBase
{
    /// <summary>
    /// 移動速度
    /// </summary>
    [MyRange(10, 300)]
    public int speed;

    /// <summary>
    /// Layers that count as a wall. A hit on the line ahead of length size_x turns the goblin
    /// round.
    /// </summary>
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
	/// 移動方向
	/// </summary>
	private Vector3 dir;

	/// <summary>
	/// 前回の移動方向
	/// </summary>
	private Vector3 prev_dir;

	/// <summary>
	/// 追従操作用
	/// </summary>
	private float frame = 0;

	/// <summary>
	/// 崖場所保存用
	/// </summary>
	private List<Transform> cliff = new List<Transform>();

	/// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
        // The goblin walks from the first update and is ready to follow.
        move = true;
        follow = true;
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
		// The walking direction is taken from the facing set by Rote, so this must run after Rote.
		dir = CacheTransform.right;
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

		GroundCheck();

		// 移動状態なら移動
        if (move)
        {
			// 歩くアニメーション
			if(!anima.IsPlaying(Params.name + "移動"))
			{
				anima.Play(Params.name + "移動");
			}
			// Speed is in world units per second, so speed 100 moves 100 units each second along
			// dir.
			Position += dir * Time.deltaTime * speed;
        }
    }

	/// <summary>
    /// 地面・壁の判定
    /// </summary>
    private void GroundCheck()
    {
		// 次移動する座標
		MyException.MyLineDrow(CacheGameObject, Position, Position + dir * size_x);
		if (Physics.Linecast(Position, Position + dir * size_x, reflect))
		{
			// 反対方向を向く
			Rotation = Quaternion.Euler(0f, Rotation.y == 0f ? 180 : 0, 0f);
			// 移動方向を反転
			dir = CacheTransform.right;
		}
		else
		{
			// 現在地座標
			Vector3 origin = Position + Vector3.down * 32f;
			// 次移動する座標
			Vector3 direction = origin + CacheTransform.right * size_x + Vector3.down * 32f;
			// 崖の情報取得用の変数
			RaycastHit info;
			// 現在地と移動する座標に崖がある
			if (Physics.Linecast(origin, direction, out info))
			{
				// This local hides the cliff list, which is why the list is reached through
				// this.cliff.
				var cliff = info.transform;
				if (cliff.tag == "Empty")
				{
					// プレイヤーが見えなくなる座標を保存
					if (!this.cliff.Contains(cliff))
					{
						// Each cliff is stored once, so turning at the same edge many times does
						// not grow the list.
						this.cliff.Add(cliff);
					}
					// 反対方向を向く
					Rotation = Quaternion.Euler(0f, Rotation.y == 0f ? 180 : 0, 0f);
					// 移動方向を反転
					dir = CacheTransform.right;
				}
			}
			// 崖がない
			else
			{
				// プレイヤーが崖を超えて見えた場合追従
				for(int i = 0; i < cliff.Count; i++)
				{
					// プレイヤーの座標が崖の座標より64多い（右に64）場合
					if(player.Position.x >= cliff[i].position.x + 64)
					{
						// プレイヤー追従
						PlayerFollow();
						// One stored cliff that the player has passed is enough to start
						// following.
						break;
					}
				}
			}
		}
    }

	/// <summary>
    /// プレイヤー追従
    /// </summary>
    private void PlayerFollow()
    {
		// The direction from before following is kept here.
		prev_dir = dir;

        // プレイヤーの方向ベクトル
        Vector3 target_dir = (player.Position - Position).normalized;
		// もし、プレイヤーの座標が自分より高い位置にあったら
		if(player.Position.y > Position.y && follow)
		{
			// While the player is higher, the goblin keeps its current facing instead of steering
			// up toward the player.
			dir = CacheTransform.right;
			follow = false;
		}
		// 追従中
		if(follow)
		{				
			// プレイヤーの方向を向く
			Rotation = Quaternion.Euler(0f, Mathf.FloorToInt(target_dir.x) == -1 ? 180 : 0, 0f);
			// プレイヤーに向かって移動
			dir = target_dir;
		}
		// 追従していない
		else
		{
			frame++;
			// Following resumes on the tenth call that reaches this branch after it was switched
			// off.
			if(frame % 10 == 0)
			{
				frame = 0;
				follow = true;
			}
		}
    }
}

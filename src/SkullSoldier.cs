/*
 * Walking enemy that turns at walls on the reflect mask and at Empty-tagged cliffs, and throws a
 * pooled bone every 5 seconds. When its HP reaches 0 it collapses into a bone pile that revives
 * after 6 seconds. A throw stops walking, and the animator completion callback set in Init
 * restarts walking and clears the attack timer. Cliffs met while walking are remembered, and the
 * player is tracked only once standing at least 64 units right of one of them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スカルソルジャー
/// </summary>
public class SkullSoldier : EnemyBase
{
    /// <summary>
    /// 移動速度変更
    /// </summary>
    [MyRange(10, 300)]
    public int speed;

    public LayerMask reflect;

    public EnemyAttack bone;

    /// <summary>
    /// 動いていいか
    /// </summary>
    private bool move;

    /// <summary>
    /// 追従していいか
    /// </summary>
    private bool follow;

    /// <summary>
    /// プレイヤー追従フレーム数
    /// </summary>
    private float frame = 0;

    private float addtime;

    private float attack_timing;

    /// <summary>
    /// 保存しているアタック情報
    /// </summary>
    private List<EnemyAttack> attack_list = new List<EnemyAttack>();

    /// <summary>
    /// 崖場所保存用
    /// </summary>
    private List<Transform> cliff = new List<Transform>();

    /// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
		move = true;
		follow = true;

		// AnimationCompleted runs when a clip finishes, whichever clip it is, setting move and
		// zeroing attack_timing.
		anima.AnimationCompleted = AnimationCompleted;
    }

    /// <summary>
    /// 回転
    /// </summary>
    /// <param name="rote"></param>
    public override void Rote(Quaternion rote)
    {
        Rotation = rote;
    }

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

		if(HP > 0)
		{
			GroundCheck();

			Attack();

			if (move)
			{
				// 歩くアニメーション
				if (!anima.IsPlaying(Params.name + "移動"))
				{
					anima.Play(Params.name + "移動");
				}
				Position += CacheTransform.right * Time.deltaTime * speed;
			}
		}
		else
		{
			// Down state. On the first frame it plays the bone clip, disables the collider and
			// freezes the rigidbody. On later frames, while that clip is playing, it adds up
			// addtime toward revival.
			if(!anima.IsPlaying(パラメータ種類.ToString() + "骨"))
			{	
				anima.Play(パラメータ種類.ToString() + "骨");
				CacheGameObject.collider.enabled = false;
				CacheGameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
			else
			{
				addtime += Time.deltaTime;
				if(addtime >= 6)
				{
					HP = Params.hp;
					addtime = 0;
					CacheGameObject.collider.enabled = true;
					// Only the X and Y position freezes are cleared, so the other constraints set
					// by FreezeAll remain.
					CacheGameObject.rigidbody.constraints &= ~(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY);
					anima.Play(Params.name + "移動");
				}
			}
		}

    }

	private void Attack()
	{
		attack_timing += Time.deltaTime;
		// Example: after AnimationCompleted zeroes attack_timing, about 5 seconds pass before the
		// next throw. Clearing move here makes the throw happen once per cycle.
		if (attack_timing >= 5 && move)
		{
			AudioController.Play("骨");
			move = false;
			// 攻撃アニメーション再生
			if (!anima.IsPlaying(Params.name + "攻撃"))
			{
				anima.Play(Params.name + "攻撃");
			}

			// The bone is taken from ObjectPool one unit toward negative z, so it draws apart from
			// the soldier, and it is aimed along the facing direction.
			EnemyAttack attack = ObjectPool.GetGameObject(bone.gameObject, Position + Vector3.back).GetComponent<EnemyAttack>();
			attack.Power = Params.attack;
			attack.Dir = CacheTransform.right;
		}
	}

	private void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		move = true;
		attack_timing = 0;
	}

	/// <summary>
    /// 地面・壁の判定
    /// </summary>
    private void GroundCheck()
    {
		// 次移動する座標
		MyException.MyLineDrow(CacheGameObject, Position, Position + CacheTransform.right * size_x);
		// The wall probe runs size_x ahead. The cliff probe runs diagonally from 32 below the
		// centre to size_x ahead and 64 below, and an Empty-tagged hit there turns the soldier
		// around.
		if (Physics.Linecast(Position, Position + CacheTransform.right * size_x, reflect))
		{
			// 反対方向を向く
			Rotation = Quaternion.Euler(0f, Rotation.y == 0f ? 180 : 0, 0f);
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
				var cliff = info.transform;
				if (cliff.tag == "Empty")
				{
					// プレイヤーが見えなくなる座標を保存
					if (!this.cliff.Contains(cliff))
					{
						this.cliff.Add(cliff);
					}
					// 反対方向を向く
					Rotation = Quaternion.Euler(0f, Rotation.y == 0f ? 180 : 0, 0f);
				}
			}
			// 崖がない
			else
			{
				// プレイヤーが崖を超えて見えた場合追従
				for (int i = 0; i < cliff.Count; i++)
				{
					// プレイヤーの座標が崖の座標より64多い（右に64）場合
					if (player.Position.x >= cliff[i].position.x + 64)
					{
						// プレイヤー追従
						PlayerFollow();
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
        // プレイヤーの方向ベクトル
        Vector3 target_dir = (player.Position - Position).normalized;
        // もし、プレイヤーの座標が自分より高い位置にあったら
        if (player.Position.y > Position.y && follow)
        {
            follow = false;
        }
        // 追従中
        if (follow)
        {
            // プレイヤーの方向を向く
            if (Mathf.FloorToInt(Vector3.Dot(target_dir, CacheTransform.right)) != 0)
            {
                // Flooring the dot product of two unit vectors gives -1 when the player is behind
                // and 0 when ahead, so the turn happens when the player is behind or exactly
                // aligned. Example: target_dir.x = -0.6 floors to -1 and yields a yaw of 180.
                Rotation = Quaternion.Euler(0f, Mathf.FloorToInt(target_dir.x) == -1 ? 180 : 0, 0f);
            }
        }
        // 追従していない
        else
        {
            // While not following, frame counts calls, and on the 10th call it resets and
            // following resumes.
            frame++;
            if (frame % 10 == 0)
            {
                frame = 0;
                follow = true;
            }
        }
    }

    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
		if(other.tag == "剣" || other.tag == "火")
		{
			move = true;
		}
    }
}

/*
 * Walking enemy that reverses when a size_x line ahead meets the reflect mask. It advances along
 * dir only while a 32-unit downward probe from a point size_x + 1 behind it hits GroundMask.
 */
using UnityEngine;

/// <summary>
/// ゾンビ
/// </summary>
public class Zombie : EnemyBase
{
    /// <summary>
    /// 移動速度変更
    /// </summary>
    [MyRange(10, 300)]
    public int speed;

    public LayerMask reflect;

    /// <summary>
    /// 移動方向
    /// </summary>
    private Vector3 dir;
    private float addtime;

    /// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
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
        // dir comes from the facing set by Rote and is read again from the transform after each
        // turn.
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

        if (Physics.Linecast(Position, Position + dir * size_x, reflect))
        {
            // 反対方向を向く
            Rotation = Quaternion.Euler(0f, Rotation.y == 0f ? 180 : 0, 0f);
			dir = CacheTransform.right;
        }

        // 次移動する座標
        Vector3 area = Position + dir * -(size_x + 1);
        // 次移動する座標の下座標
        Vector3 area_down = area + Vector3.down * 32f;
        // 地面と接触しているか
        if (Physics.Linecast(area, area_down, LayerName.GroundMask))
        {
            if (!anima.IsPlaying(Params.name + "移動"))
            {
                anima.Play(Params.name + "移動");
            }
            // Example: with size_x 32 the probe sits 33 units behind, and with speed 100 and
            // 0.02-second frames the zombie moves 2 units per step.
            Position += dir * Time.deltaTime * speed;
        }

    }
}

/*
 * Enemy that walks along dir while ground lies under a probe point just behind or just ahead,
 * reversing at colliders on the reflect mask. The gold kind, chosen by a stored preference or by
 * 種類, also reverses at Empty-tagged cliffs. When the player's foot, a sword or fire hits it, it
 * turns toward the player's side, dims to 0.7 alpha, switches to the GoldSlime layer and takes
 * speed[1]. After 2 seconds it returns to full alpha and the Enemy layer.
 */
using UnityEngine;

/// <summary>
/// スライム
/// </summary>
public class Slime : EnemyBase
{
    public enum Type
    {
        スライム,
        ゴールドスライム
    }

    public Type 種類;

    /// <summary>
    /// 移動速度変更
    /// </summary>
    [MyRange(10, 300)]
    public int[] speed;

    public LayerMask reflect;

    /// <summary>
    /// 移動速度
    /// </summary>
    private int move_speed;

    /// <summary>
    /// 動いていいか
    /// </summary>
    private bool move;

    private bool attacked;

    private Vector3 dir;

    private float addtime;

    /// <summary>
    /// キャラセット
    /// </summary>
    public override void Init()
    {
        move = true;
        // When the PlayerPrefs string ゴールドタイム is オン, every slime becomes gold and its BlockID is
        // set to 52. A missing key reads as オフ.
        if (PlayerPrefs.GetString("ゴールドタイム", "オフ") == "オン")
        {
            種類 = Type.ゴールドスライム;
            BlockID = 52;
        }
        if (種類 == Type.スライム)
        {
            パラメータ種類 = EnemyType.スライム;
        }
        else
        {
            パラメータ種類 = EnemyType.ゴールドスライム;
        }
        // speed[0] is the normal pace and speed[1] the pace after a hit, so gold slimes need an
        // array with at least two entries.
        move_speed = speed[0];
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

        // 次移動する座標
        Vector3 area = Position + dir * -(size_x + 1);
        Vector3 area_right = Position + dir * (size_x + 1);
        // 次移動する座標の下座標
        Vector3 area_down = area + Vector3.down * 32f;
        Vector3 area_right_down = area_right + Vector3.down * 32f;
        // 地面と接触しているか
        if (Physics.Linecast(area, area_down, LayerName.GroundMask) || Physics.Linecast(area_right, area_right_down, LayerName.GroundMask))
        {
            if (!anima.IsPlaying(種類.ToString() + "移動"))
            {
                anima.Play(種類.ToString() + "移動");
            }
            Position += dir * Time.deltaTime * move_speed;
        }

    }

    /// <summary>
    /// 地面・壁の判定
    /// </summary>
    private void GroundCheck()
    {
        if (Physics.Linecast(Position, Position + dir * size_x, reflect))
        {
            // 反対方向を向く
            Rotation = Quaternion.Euler(0f, Rotation.y == 0f ? 180 : 0, 0f);
			// 移動方向を反転
			dir = CacheTransform.right;
        }
		// The cliff check and the recovery timer for gold slimes run inside GroundCheck, so both
		// pause whenever UpdateCell returns early.
		if(種類 == Type.ゴールドスライム)
		{
			// 現在地座標
			Vector3 origin = Position + Vector3.down * 32f;
			// 次移動する座標
			Vector3 direction = origin + dir * size_x + Vector3.down * 32f;
			// 現在地と移動する座標に崖がないか
			RaycastHit info;
			// 現在地と移動する座標に崖がある
			if (Physics.Linecast(origin, direction, out info))
			{
				var cliff = info.transform;
				if (cliff.tag == "Empty")
				{
					// 反対方向を向く
					Rotation = Quaternion.Euler(0f, Rotation.y == 0f ? 180 : 0, 0f);
					// 移動方向を反転
					dir = CacheTransform.right;
				}
			}
			if(attacked)
			{
				addtime += Time.deltaTime;
				if(addtime >= 2)
				{
					MyException.SetColor(anima.Sprite, 1f);
					addtime = 0;
					attacked = false;
					CacheGameObject.layer = LayerName.Enemy;
				}
			}
		}
    }

	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);

		// attacked blocks re-entry, so repeated hits during the 2-second window neither restart
		// the timer nor change direction.
		if(種類 == Type.ゴールドスライム && !attacked)
		{
			ContactPoint[] contactPoints = collision.contacts;
			for(int i = 0; i < contactPoints.Length; i++)
			{
				if(contactPoints[i].otherCollider.tag == "PlayerFoot")
				{
					CacheGameObject.layer = LayerName.GoldSlime;
					MyException.SetColor(anima.Sprite, 0.7f);
					attacked = true;
					// Example: a player at x 300 and a slime at x 200 give dir right and a yaw of
					// 0. A player to the left gives Vector3.left, whose x floors to -1, and a yaw
					// of 180.
					dir = player.Position.x > Position.x ? Vector3.right : Vector3.left;
					Rotation = Quaternion.Euler(0f, Mathf.FloorToInt(dir.x) < 0 ? 180 : 0, 0f);
					move_speed = speed[1];
					break;
				}
			}
		}
	}

	protected override void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);

		if(種類 == Type.ゴールドスライム && !attacked)
		{
			if(other.tag == "剣" || other.tag == "火")
			{
				CacheGameObject.layer = LayerName.GoldSlime;
				MyException.SetColor(anima.Sprite, 0.7f);
				attacked = true;
				dir = player.Position.x > Position.x ? Vector3.right : Vector3.left;
				Rotation = Quaternion.Euler(0f, Mathf.FloorToInt(dir.x) < 0 ? 180 : 0, 0f);
				move_speed = speed[1];
			}
		}
	}
}

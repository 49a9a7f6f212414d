/*
 * A fireball that faces left or right from the player's direction. Each Run moves it along its
 * facing until a ground hit ahead or leaving the screen releases it to the object pool.
 */
using UnityEngine;

public class MagicFire : MagicBase 
{
    private Vector3 dir;

    //弾の飛ぶ速さ
    public float speed = 100f;

    public override void Init()
    {
    }

    /// <summary>
    /// The x component is floored, and only -1 turns the fireball 180 degrees: x -1 gives 180, and
    /// x 1 gives 0.
    /// </summary>
    public override void SetParam(Vector3 player_dir)
    {
        //プレイヤーのスケールがマイナスなら逆方向に撃つ
        Rotation = Quaternion.Euler(0 , Mathf.FloorToInt(player_dir.x) == -1 ? 180 : 0,0);
    }
    //火球の移動処理
    public override void Run()
    {
       //移動できない時は処理をしない
        if(!CacheGameObject.activeSelf)
        {
            return;
        }

        //壁にあたったら消滅
        if(Physics.Linecast(Position,Position + CacheTransform.right * 24,LayerName.GroundMask))
        {
            // Hitting ground within 24 units ahead along its facing ends the fireball before it
            // moves.
            IsEnable = false;
            AudioController.Play("火球消滅");
            ObjectPool.ReleaseGameObject(CacheGameObject);
            return;
        }

        Vector3 camerapos = Camera.main.WorldToScreenPoint(Position);
        // The fireball may travel 128 pixels past either screen edge. At speed 100 it moves 2
        // units in a 0.02 s frame.
        if (camerapos.x < Screen.width + 128 && camerapos.x > -128)
        {
            Position += CacheTransform.right * speed * Time.deltaTime;
        }
        else
        {
            IsEnable = false;
            AudioController.Play("火球消滅");
            ObjectPool.ReleaseGameObject(CacheGameObject);
        }
    }
}

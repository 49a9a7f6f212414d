/*
 * A floor that carries whatever touches it with the PlayerFoot tag along its own right axis at 50
 * units per second. That axis is fixed when EndInit reads the rotation applied by Rote.
 */
using UnityEngine;

public class DirMovingFloor : BaseCell
{
    public override void Init()
    {
    }

    public override void Rote(Quaternion rote)
    {
        this.Rotation = rote;
    }

    Vector3 dir = Vector3.zero;
    public override void EndInit()
    {
        this.dir = this.CacheTransform.right;
    }

    void OnCollisionStay(Collision collision)
    {
        var t = collision.collider.tag;
        if(t == "PlayerFoot")
        {
            collision.transform.position += this.dir * Time.deltaTime * 50;
        }
    }

}

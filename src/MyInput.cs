/*
 * Base behaviour that turns touches on 2D colliders into callbacks. Subclasses call InputRun,
 * which finds the collider under each touch through view_camera. When a touch begins over a
 * collider, it invokes inputdown with the raycast hit's transform, so inputdown must be assigned
 * by then.
 */
using UnityEngine;

public class MyInput : MonoBehaviour
{
    [HideInInspector]
    public delegate void OnInputDown(Transform inputobj);
    public MyInput.OnInputDown inputdown;

    [HideInInspector]
    public delegate void OnInputStay(Transform inputobj);
    public MyInput.OnInputStay inputstay;

    [HideInInspector]
    public delegate void OnInputUp(Transform inputobj);
    public MyInput.OnInputUp inputup;

    public Camera view_camera;
    public int tapcount { get; private set; }
    protected void InputRun()
    {
        //入力数
        tapcount = Input.touchCount;

        //タッチ数
        for (int i = 0; i < tapcount; i++)
        {
            Touch t = Input.GetTouch(i);
            //3D上の座標を2Dに変換(touchは2Dのため)
            Vector3 cp = view_camera.ScreenToWorldPoint(t.position);
            //オブジェクトを検索
            Collider2D c = Physics2D.OverlapPoint(cp);
            //見つけた
            if (c != null)
            {
                var obj = Physics2D.Raycast(cp, -Vector2.up);
                //押し始め
                if (t.phase == TouchPhase.Began)
                {
                    inputdown(obj.transform);
                    // The first touch over a collider that has begun, is held still or has ended
                    // stops the loop, so later touches that frame are ignored; a moving touch lets
                    // the loop continue.
                    break;
                }
                //押している
                else if (t.phase == TouchPhase.Stationary)
                    break;
                //放した
                else if (t.phase == TouchPhase.Ended)
                    break;
            }
        }
    }
}

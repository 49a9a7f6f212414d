/*
 * Moves obj vertically to a screen height derived from the stored "WebDpiRatio" preference plus
 * margin, and keeps obj's x and z.
 */
using UnityEngine;

public class BannerUp : MonoBehaviour
{
    public Camera view_camera;
    public Transform obj;

    public Vector3 margin;

    void Start()
    {
        //PCとAndroidの場合
        var percent = PlayerPrefs.GetFloat("WebDpiRatio", 1);
        //PCでの判定(Retinaディスプレイならratio=0となるので、pc判定可能)
        percent = (percent <= 0.5f) ? 100 : 50*percent;
        var pos = new Vector3(margin.x, percent + margin.y, 0);
        // The camera turns that screen height into a world point, and only its y is used.
        Vector3 point = view_camera.ScreenToWorldPoint(pos);
        obj.transform.position = new Vector3(obj.transform.position.x, point.y, obj.transform.position.z);
    }
}

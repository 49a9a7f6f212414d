/*
 * Places the top bar of the download screen around an ad banner, gives WebDownLoader matching
 * margins, then hides the bar's parent. The banner is at the top when the "BannerPos" preference
 * is "header", otherwise it is at the bottom.
 */
using UnityEngine;

public class DownLoadButton : MonoBehaviour
{
    Transform topbar;
    public tk2dSprite topbar_sprite;
    public Camera camera;
    public WebDownLoader web_dl;

    void Awake()
    {

        topbar = topbar_sprite.transform;
    }

    void Start()
    {
        //PCとAndroidの場合
        var percent = PlayerPrefs.GetFloat("WebDpiRatio");
        //PCでの判定(Retinaディスプレイならratio=0となるので、pc判定可能)
        float banar_height = (percent <= 0.5f) ? 100 : 50*percent;

        //型変換はfloat->int->floatへ
        int height = Mathf.FloorToInt(camera.WorldToScreenPoint(topbar_sprite.renderer.bounds.max).y - camera.WorldToScreenPoint(topbar_sprite.renderer.bounds.min).y);
        Vector3 screenpos = camera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        topbar.parent.position = new Vector3(screenpos.x, 0, topbar.parent.position.z);

        if (PlayerPrefs.GetString("BannerPos") == "header")
        {
            topbar.position = camera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height - height - banar_height, topbar.position.z));
            // Example: a bar 88 pixels high under a 100-pixel banner gets a top margin of 188.
            web_dl.SetMargin(0, height + Mathf.CeilToInt(banar_height), 0, 0);
        }
        else
        {
            topbar.position = camera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height - height, topbar.position.z));
            // Here the banner is at the bottom, so its height, rounded up, becomes the bottom
            // margin instead.
            web_dl.SetMargin(0, height, 0, Mathf.CeilToInt(banar_height));
        }
        topbar.parent.gameObject.SetActive(false);
    }
}

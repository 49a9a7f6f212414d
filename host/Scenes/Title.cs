// The Title scene: the title with its buttons and start button, the fade, the interstitial ad (shown
// when the host is started with --actad), the data transmission for the login count, and the ads.
using UnityEngine;

public static partial class Scenes
{
    static void Title()
    {
        MainCamera();
        var fade = Fade();
        var actad = Build.Obj("ActAd").Add<ActAd>();
        var start = Button("StartButton");
        var title = Build.Obj("Title").Add<Title>();
        title.Set("開発モード", global::Title.DebugMode.公開モード)
            .Set("ステージダウンロードURL", Host.Server + "/stage")
            .Set("button", new[] { start })
            .Set("fade", fade)
            .Set("actad", actad);
        actad.target = title.gameObject;
        actad.available = Host.ActAd;
        Transmission();
        Ads(banner: true);
        Layout();
        TitleAds();
    }
}

// The ads: the AdManager with the switches a release build sets per scene and the objects its Find
// calls name (MoreApp with its collider and GameFeat, the walls, the interstitial, each network's
// banner/icon/big banner and their base sprites), the title's download bar and escape ads, and the
// layout around the banner (ObjectPositionChange, BannerUp, BottomButton) under a UI camera whose
// origin is the screen's centre.
using UnityEngine;

public static partial class Scenes
{
    static AdManager Ads(bool banner = false, bool icon = false, bool bigBanner = false)
    {
        var more = Sized("MoreApp", Build.FindAny("Main Camera"), 576f, 896f, 96f, 96f).gameObject;
        more.Add<BoxCollider>().Set("isTrigger", true).Set("center", new Vector3(0f, 0f, 100f)).size = new Vector3(96f, 96f, 1f);
        more.Add<GameFeat>();
        AdObjects<AdsImobile>("ImobileWall", "ImobileInterstitial");
        if (banner)
        {
            Sized("BannerBase", null, 320f, 50f, 640f, 100f);
            AdObjects<NendAdBanner>("NendAdBanner");
            AdObjects<ImobileSdkAdPlugin>("imobileAdBanner");
            AdObjects<AdWebViewBanner>("AdWebViewBanner");
        }
        if (icon)
        {
            Sized("IconBase", null, 320f, 160f, 128f, 128f);
            AdObjects<NendAdIcon>("AdNendIcon", "AdNendIcon2", "AdNendIcon3");
            AdObjects<AdImobileIcon>("AdImobileIcon");
            AdObjects<AdWebViewIcon>("AdWebViewIcon");
        }
        if (bigBanner)
        {
            Sized("BigBannerBase", null, 320f, 480f, 600f, 500f);
            AdObjects<NendAdBanner>("AdNendBigBanner");
            AdObjects<ImobileSdkAdPlugin>("imobileAdBigBanner");
            AdObjects<AdWebViewBanner>("AdWebViewBigBanner");
        }
        var ads = Build.Obj("AdManager").Add<AdManager>();
        ads.DebugMode = Host.DebugBuild;
        ads.IconControll = icon;
        ads.BannerControll = banner;
        ads.BigBannerControll = bigBanner;
        ads.TargetIconBaseName = "IconBase";
        ads.TargetBannerBaseName = "BannerBase";
        ads.TargetBigBannerBaseName = "BigBannerBase";
        return ads;
    }

    static void AdObjects<T>(params string[] names) where T : Component
    {
        foreach (var n in names) Build.Obj(n).Add<T>();
    }

    /// <summary>A sprite of its own name and size (w x h pixels).</summary>
    static tk2dSprite Sized(string name, GameObject parent, float x, float y, float w, float h)
    {
        var c = Sprites(name);
        c.spriteDefinitions[0].size = new Vector2(w, h);
        return Sprite(Build.Obj(name, parent, x, y), c, name);
    }

    /// <summary>
    /// ObjectPositionChange on Layout (its bg 640x200) with the button panel Buttons (mask 160, its bg
    /// 640x120) and the decorations; Game's icon base and Result's big banner base go to Title's BannerYPos.
    /// </summary>
    static void Layout()
    {
        var ui = Build.Obj("UICamera", null, -Screen.width / 2f, -Screen.height / 2f).Add<Camera>();
        var buttons = Build.Obj("Buttons");
        buttons.Add<UIPanel>().height = 160f;
        var bg = Sized("Layout", null, 320f, 480f, 640f, 200f);
        var layout = bg.gameObject.Add<ObjectPositionChange>();
        layout.view_camera = Build.FindAny("Main Camera").GetComponent<Camera>();
        layout.ui_camera = ui;
        layout.bg = bg;
        layout.buttonbg = Sized("ButtonBG", buttons, 0f, 0f, 640f, 120f);
        layout.button = buttons.transform;
        layout.deco = new ObjectPositionChange.Decoration { top = Sized("DecoTop", null, 320f, 900f, 640f, 120f).gameObject, bottom = Sized("DecoBottom", null, 320f, 60f, 640f, 120f).gameObject };
        layout.iconpos = Build.FindAny("IconBase")?.GetComponent<tk2dSprite>();
        layout.bigbannerpos = Build.FindAny("BigBannerBase")?.GetComponent<tk2dSprite>();
        foreach (var o in new[] { bg.gameObject, buttons, layout.iconpos?.gameObject, layout.bigbannerpos?.gameObject })
            if (o != null) Build.Tracked.Add(o);
    }

    /// <summary>The title's download bar (TopBar 640x88, hidden once placed), escape banner (320x50) and escape icon (96x96).</summary>
    static void TitleAds()
    {
        var camera = Build.FindAny("Main Camera").GetComponent<Camera>();
        var dl = Build.Obj("DownLoad").Add<DownLoadButton>();
        dl.topbar_sprite = Sized("TopBar", dl.gameObject, 0f, 0f, 640f, 88f);
        dl.camera = camera;
        dl.web_dl = Build.Obj("WebDownLoader").Add<WebDownLoader>();
        Sized("EscapeBanner", null, 320f, 935f, 320f, 50f).gameObject.Add<AdEscapeBaner>();
        var icon = Sized("EscapeIconBase", null, 560f, 80f, 96f, 96f).gameObject.Add<AdEscapeIcon>();
        icon.AID = 1;
        icon.automaticDisplay = true;
        icon.UrlEscapeIcon = Host.Server + "/escape_icon";
    }

    /// <summary>BannerUp on the named object: it goes 10 pixels above the footer banner.</summary>
    static void BannerUp(string name)
    {
        var o = Build.FindAny(name);
        var up = o.Add<BannerUp>();
        up.view_camera = Build.FindAny("Main Camera").GetComponent<Camera>();
        up.obj = o.transform;
        up.margin = new Vector3(0f, 10f, 0f);
        Build.Tracked.Add(o);
    }

    /// <summary>BottomButton pinning LeftButton and RightButton (128x64) to the bottom corners of the UI camera.</summary>
    static void BottomButtons()
    {
        var b = Build.Obj("BottomButtons").Add<BottomButton>();
        b.camera = Build.FindAny("UICamera").GetComponent<Camera>();
        b.left_btn = Sized("LeftButton", b.gameObject, 0f, 0f, 128f, 64f);
        b.right_btn = Sized("RightButton", b.gameObject, 0f, 0f, 128f, 64f);
        Build.Tracked.Add(b.left_btn.gameObject);
        Build.Tracked.Add(b.right_btn.gameObject);
    }
}

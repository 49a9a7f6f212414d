/*
 * Runs the game host through Run with a script: values set beforehand (str:, int:, float:,
 * session:), a scene, then wait:, touch:, send: and dump steps. Each test asserts on the log text
 * the host returns. The ad test follows which ad objects each network setting creates, shows,
 * hides and destroys. The metrics test checks what a first launch stores and that later launches
 * reuse it. The layout test checks positions and web view margins around the banner.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Keeps only the log text after "] " that starts with "ad &lt;word&gt;: " or "send: ", joined
    /// with "|". This gives the ad events and sends in the order they happened.
    /// </summary>
    static string Ads(string o) { return string.Join("|", Regex.Matches(o, @"\] ((?:ad \w+|send): .*)").Select(m => m.Groups[1].Value)); }

    [Fact]
    public void NetworksShowAndHideWhatTheCodeNamesAndOpenWallsAndInterstitials()
    {
        using (var run = new Run())
        {
            // With --actad, the ActAd screen opens on the title. The touch lands on it, and
            // ActAd/Close hides it. The imobile wall setting must not bring up MoreApp.
            var off = run.Host("--actad", "str:WallMode=imobile", "Title", "wait:1", "touch:576,896,Ended", "send:ActAd/Close");
            Assert.Equal("ad shown: ActAd|send: ActAd/Close|ad hidden: ActAd", Ads(off));
            Assert.DoesNotContain("MoreApp", off);
            // the icons come back when a panel of the map closes
            Assert.Contains("ad shown: AdNendIcon2", run.Host("str:adEnable=adon", "str:IconadMode=nend", "StageSelect", "send:StageSelect/OnShop", "send:StageSelect/OnShop"));
            Assert.DoesNotContain("Error", off);

            // One Result-scene run with every banner and icon mode set to one network. The sends
            // then go out in the fixed order that Sends spells out.
            string Play(string mode, string wall, string interstitial)
            {
                return run.Host("str:adEnable=adon", "str:BannerMode=" + mode, "str:ResultBannerMode=" + mode, "str:BigBannerMode=" + mode,
                    "str:IconadMode=" + mode, "str:WallMode=" + wall, "str:Interstitialmode=" + interstitial, "Result", "wait:1.4",
                    "send:Result/BigBannerSwitch", "send:AdManager/AdHideIcon", "send:AdManager/IconShow", "send:AdManager/IconHide",
                    "send:AdManager/ResultAdHideBanner", "send:AdManager/SceanMove", "send:AdManager/InterstitialShow", "touch:576,896,Ended", "send:MoreApp/loadGF");
            }
            // Each placeholder holds the ad events expected after the send before it. {5} and {6}
            // have no "|" after them, so their text carries its own trailing "|" or is empty. With
            // "" for both, the tail reads "send: AdManager/SceanMove|send:
            // AdManager/InterstitialShow|send: MoreApp/loadGF".
            const string Sends = "send: Result/BigBannerSwitch|{0}|send: AdManager/AdHideIcon|{1}|send: AdManager/IconShow|{2}|send: AdManager/IconHide|{3}|"
                + "send: AdManager/ResultAdHideBanner|{4}|send: AdManager/SceanMove|{5}send: AdManager/InterstitialShow|{6}send: MoreApp/loadGF";
            const string GameFeat = "android: jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController.show(android.app.Activity)";

            // nend creates no ad objects, unlike imobile and webview. The gamefeat wall call must
            // appear twice in this run.
            var nend = Play("nend", "gamefeat", "goodad");
            Assert.Equal("ad shown: AdNendBigBanner|" + string.Format(Sends, "ad hidden: AdNendBigBanner|ad shown: AdNendIcon|ad shown: NendAdBanner",
                "ad hidden: AdNendIcon", "ad shown: AdNendIcon2|ad shown: AdNendIcon3", "ad hidden: AdNendIcon2|ad hidden: AdNendIcon3",
                "ad hidden: NendAdBanner", "", ""), Ads(nend));
            Assert.Contains("tag==Untagged", nend);
            Assert.Contains("android: jp.actkey.goodad.goodadunity.goodadon(android.app.Activity)", nend);
            Assert.Equal(2, Regex.Matches(nend, Regex.Escape(GameFeat)).Count);

            // SceanMove hides and destroys the imobile banner and hides the big banner. The
            // interstitial and the imobile wall are shown before MoreApp/loadGF.
            var imobile = Play("imobile", "imobile", "imobile");
            Assert.Equal("ad created: AdImobileIcon over IconBase|ad created: imobileAdBanner over BannerBase|ad created: imobileAdBigBanner over BigBannerBase|"
                + "ad shown: imobileAdBigBanner|" + string.Format(Sends, "ad hidden: imobileAdBigBanner|ad shown: AdNendIcon|ad shown: AdImobileIcon|ad shown: imobileAdBanner",
                "ad hidden: AdNendIcon|ad hidden: AdImobileIcon", "ad shown: AdNendIcon|ad shown: AdImobileIcon", "ad hidden: AdNendIcon|ad hidden: AdImobileIcon",
                "ad hidden: imobileAdBanner", "ad hidden: imobileAdBanner|ad destroyed: imobileAdBanner|ad hidden: imobileAdBigBanner|",
                "ad shown: ImobileInterstitial|ad shown: ImobileWall|"), Ads(imobile));
            Assert.Contains("tag==imobicon", imobile);

            // Interstitialmode is empty, yet ImobileInterstitial is still expected after
            // InterstitialShow.
            var web = Play("webview", "adcrops", "");
            Assert.Equal("ad created: AdWebViewIcon over IconBase|ad created: AdWebViewBanner over BannerBase|ad created: AdWebViewBigBanner over BigBannerBase|"
                + "ad shown: AdWebViewBigBanner|" + string.Format(Sends, "ad hidden: AdWebViewBigBanner|ad shown: AdNendIcon|ad shown: AdWebViewIcon|ad shown: AdWebViewBanner",
                "ad hidden: AdNendIcon|ad hidden: AdWebViewIcon", "ad shown: AdNendIcon|ad shown: AdWebViewIcon", "ad hidden: AdNendIcon|ad hidden: AdWebViewIcon",
                "ad hidden: AdWebViewBanner", "", "ad shown: ImobileInterstitial|"), Ads(web));
            Assert.Contains("tag==webicon", web);
            Assert.Contains("android: com.app.supp.shinrun.AdcropsCustomizeDemoActivity.adcrops()", web);

            // The rand mode leaves a tag in the log that names the picked network (Adicon2 for
            // nend). Its icon events must match that network's run above.
            var rand = Play("rand", "appp", "");
            var tag = Regex.Match(rand, "tag==(Adicon2|imobicon|webicon)").Groups[1].Value;
            var picked = new[] { nend, imobile, web }[new[] { "Adicon2", "imobicon", "webicon" }.ToList().IndexOf(tag)];
            // Keeps the sends and either only the entries containing "Icon" or only those without
            // it.
            string Only(string o, bool icon) { return string.Join("|", Ads(o).Split('|').Where(a => a.StartsWith("send") || a.Contains("Icon") == icon)); }
            Assert.Equal(Only(picked, true), Only(rand, true));
            // With every placeholder empty except {6}, Replace("||", "|") removes the gaps. For
            // example, "BigBannerSwitch||send:" becomes "BigBannerSwitch|send:". So under rand, no
            // banner or big banner event may appear, only the interstitial.
            Assert.Equal(string.Format(Sends, "", "", "", "", "", "", "ad shown: ImobileInterstitial|").Replace("||", "|"), Only(rand, false));
            Assert.Contains("android: com.amoad.amoadsdk.unity.WallPlugin.showWall(android.app.Activity)", rand);

            // per-screen banner modes naming another network hide the banner that was set up
            var other = run.Host("str:adEnable=adon", "str:BannerMode=nend", "str:TitleBannerMode=imobile", "str:ResultBannerMode=imobile", "Result", "wait:1.4",
                "send:AdManager/TitleAdHideBanner", "send:AdManager/ResultAdHideBanner", "send:AdManager/SceanMove");
            Assert.DoesNotContain("Exception", other);
            // Two hides of NendAdBanner are expected from the three sends, with no exception from
            // the networks that were never set up.
            Assert.Equal(2, Regex.Matches(other, "ad hidden: NendAdBanner").Count);
        }
    }

    [Fact]
    public void FirstLaunchStoresTheDisplayMetricsThatTheEscapeAdsUse()
    {
        using (var run = new Run())
        {
            // The values a first launch at dpi 480 must store and print.
            const string Phone480 = "prefs Device = Mobile\nprefs Dpi = 480\nprefs DpiRatio = 0.333\nprefs WebDpiRatio = 3\n";
            // --debug is passed so the GUI lines below appear in the log.
            var phone = run.Host("--dpi", "480", "--screen", "1080x1920", "--debug", "Title", "wait:0.1");
            Assert.Contains(Phone480, phone);
            foreach (var gui in new[] { "adEnable == ", "Dpi == 480", "DpiRatio == 0.333", "WebDpiRatio == 3", "Device == Mobile" })
                Assert.Contains("GUI: " + gui + "\n", phone);
            Assert.Contains("webViewObjectEscapeBaner margins 60,0,60,1770", phone);
            Assert.Contains("load " + run.Server.Url + "/escape_icon?aid=1&iconsize=31\n", phone);
            Assert.Contains("EscapeIconwebviewobject margins 512,1792,472,32", phone);

            // A second launch on the same data keeps the 480 values despite the 1536x2048 screen.
            // It does not call getMetrics again.
            var again = run.Host("--screen", "1536x2048", "Title", "wait:0.1", "send:EscapeIconBase/iconDestory", "wait:0.1", "send:EscapeIconBase/EscapeIconDisp");
            Assert.Contains(Phone480, again);
            // the destroyed icon view is built again, with the same query
            Assert.Equal(2, Regex.Matches(again, Regex.Escape("EscapeIconwebviewobject load " + run.Server.Url + "/escape_icon?aid=1&iconsize=") + @"\d+\n").Count);
            Assert.DoesNotContain("getMetrics", again);
            Assert.DoesNotContain("GUI:", again);

            // A separate data folder gives a fresh first launch, here at dpi 240.
            Assert.Contains("prefs Device = Mobile\nprefs Dpi = 240\nprefs DpiRatio = 0.666\nprefs WebDpiRatio = 1.5\n",
                run.Host("--data", Path.Combine(run.Data, "hdpi"), "--dpi", "240", "--screen", "720x1280", "Title", "wait:0.1"));
            // Without --dpi, the 1536x2048 screen is stored as a Tablet at dpi 320.
            var tablet = run.Host("--data", Path.Combine(run.Data, "tablet"), "--screen", "1536x2048", "Title", "wait:0.1");
            Assert.Contains("prefs Device = Tablet\nprefs Dpi = 320\nprefs DpiRatio = 0.5\nprefs WebDpiRatio = 2\n", tablet);
        }
    }

    [Fact]
    public void LayoutHelpersPlaceTheScreenAroundTheBanner()
    {
        // 240 cells joined by "$": cells 210 and up are "1-0,0,0", cell 182 is "80-0,0,0", and the
        // rest are "0-0,0,0".
        var stage = "Stage01-1=" + string.Join("$", Enumerable.Range(0, 240).Select(i => i >= 210 ? "1-0,0,0" : i == 182 ? "80-0,0,0" : "0-0,0,0"));
        using (var run = new Run(stage))
        {
            // footer, ratio 0.5 (banner 100), 960 high: Layout at 100+120+20, Buttons at 100 under the UI camera (-480)
            var d = run.Host("int:Dpi=1", "float:WebDpiRatio=0.5", "str:adEnable=adon", "str:BannerMode=nend", "Title", "wait:1", "dump", "send:Title/OnStart/StartButton", "wait:1").Split("--- dump");
            Assert.Contains("web view: WebDownLoader margins 0,88,0,100\n", d[0]);
            Assert.Contains("[   0.52] ad shown: NendAdBanner", d[0]);
            Assert.Contains("session BannerYPos = 240\n", d[1]);
            Assert.Contains("position Buttons = (0, -380, 0)\n", d[1]);
            Assert.DoesNotContain("Deco", d[1]);
            Assert.Contains("position SkipButton = (0, 110, 0)\n", d[2]);

            // header, ratio 1.5 (banner 75), 1136 high: Layout at 1136-200-75, Buttons 180 below (StageSelect: local, else under the UI camera at -568)
            d = run.Host("--screen", "640x1136", "float:WebDpiRatio=1.5", "str:BannerPos=header", "Title", "wait:1", "dump",
                "send:Title/OnStart/StartButton", "wait:1", "dump", "send:StageSelect/OnStageLv/1", "wait:1.5").Split("--- dump");
            Assert.Contains("web view: WebDownLoader margins 0,163,0,0\n", d[0]);
            Assert.Contains("position Buttons = (0, 113, 0)\n", d[1]);
            Assert.Contains("position Layout = (320, 861, 0)\nsprite DecoBottom", d[1]);
            Assert.DoesNotContain("DecoTop", d[1]);
            Assert.Contains("position Buttons = (0, 681, 0)\n", d[2]);
            Assert.Contains("position Anchor = (0, -5, 0)\n", d[3]);
            Assert.Contains("position IconBase = (320, 861, 0)\n", d[3]);

            // footer, ratio 3 (banner 150), 960 high: no raise of the controller
            var result = run.Host("float:WebDpiRatio=3", "str:BannerPos=footer", "session:BannerYPos=300.5", "Result", "wait:0.1");
            Assert.Contains("position Anchor = (0, 0, 0)\n", result);
            Assert.Contains("position BigBannerBase = (320, 300.5, 0)\n", result);
            Assert.Contains("position Buttons = (0, -330, 0)\n", result);
            Assert.Contains("position Layout = (320, 290, 0)\n", result);
            Assert.Contains("position BottomButtons/LeftButton = (-320, -480, 0)\n", result);
            Assert.Contains("position BottomButtons/RightButton = (320, -480, 0)\n", result);
        }
    }
}

// The Result scene: the clear and game-over panels with their labels, the ad frame, the fade, the
// Controller's buttons, the DataTransmission for the play data and the AdManager.
using UnityEngine;

public static partial class Scenes
{
    static void Result()
    {
        MainCamera();
        Pad();
        Transmission();
        var clear = Build.Inactive(Build.Obj("Clear"));
        var over = Build.Inactive(Build.Obj("Over"));
        var adframe = Build.Inactive(Build.Obj("AdFrame"));
        Build.Tracked.Add(adframe);
        var result = Build.Obj("Result").Add<Result>();
        result.adframe = adframe;
        result.fade = Fade();
        result.ui = new global::Result.UI
        {
            clear = clear, over = over, coin = Label("Coin"),
            cleartime = Label("ClearTime", clear), score = Label("Score", clear), rank = Label("Rank", clear),
            stop_label = Label("StopLabel", over),
        };
        ResultParts(result);
        Ads(true, true, true);
        Layout();
        BottomButtons();
    }
}

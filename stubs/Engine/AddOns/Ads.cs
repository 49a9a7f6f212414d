// Stand-in for the ad and web-view SDKs: nothing is shown or loaded; each component keeps whether
// it is shown (and its base sprite) and logs every call it gets. Ads created over a
// base sprite start hidden until they are shown.
using System;
using UnityEngine;

/// <summary>What every ad stand-in keeps: whether it is shown, and the base sprite it was created over.</summary>
public abstract class AdStandIn : MonoBehaviour
{
    public bool Shown { get; private set; }
    public string BaseName { get; internal set; }

    internal void SetShown(bool shown)
    {
        Shown = shown;
        Engine.Log((shown ? "ad shown: " : "ad hidden: ") + name);
    }

    internal void Create(string baseName)
    {
        BaseName = baseName;
        Engine.Log("ad created: " + name + " over " + baseName);
    }
}

public class NendAdBanner : AdStandIn
{
    public void Show() { SetShown(true); }
    public void Hide() { SetShown(false); }
}

public class NendAdIcon : AdStandIn
{
    public void Show() { SetShown(true); }
    public void Hide() { SetShown(false); }
}

public class ImobileSdkAdPlugin : AdStandIn
{
    public void ImobileBannerCreate(string baseName) { Create(baseName); }
    public void Show() { SetShown(true); }
    public void SetVisibility(bool visible) { SetShown(visible); }

    /// <summary>Removes the banner (called by the game, and by the engine when the object goes).</summary>
    public void OnDestroy()
    {
        if (BaseName == null && !Shown) return;
        if (Shown) SetShown(false);
        BaseName = null;
        Engine.Log("ad destroyed: " + name);
    }
}

public class AdImobileIcon : AdStandIn
{
    public void ImobileIconOn(string baseName) { Create(baseName); }
    public void Show() { SetShown(true); }
    public void Hide() { SetShown(false); }
}

/// <summary>A full-screen ad (interstitial or app wall), shown when asked.</summary>
public class AdsImobile : AdStandIn
{
    public void Disp() { SetShown(true); }
}

public class AdWebViewIcon : AdStandIn
{
    public void WebIconDisp(string baseName) { Create(baseName); }
    public void VisibilityOn() { SetShown(true); }
    public void VisibilityOff() { SetShown(false); }
}

public class AdWebViewBanner : AdStandIn
{
    public void WebViewBannerDisp(string baseName) { Create(baseName); }
    public void VisibilityOn() { SetShown(true); }
    public void VisibilityOff() { SetShown(false); }
}

/// <summary>
/// The title's full-screen ad. ableDisplay answers the host-set availability; Close hides it and
/// sends "ActAdClose" to target (the title), which turns its buttons back on.
/// </summary>
public class ActAd : AdStandIn
{
    public bool available;
    public GameObject target;

    public bool ableDisplay() { return available; }
    public void Display() { SetShown(true); }

    public void Close()
    {
        SetShown(false);
        if (target != null) target.SendMessage("ActAdClose");
    }
}

/// <summary>A web view made at run time; it loads nothing and logs what it is asked.</summary>
public class WebViewObject : MonoBehaviour
{
    public void Init(Action<string> callback) { Engine.Log("web view: " + name + " init"); }
    public void LoadURL(string url) { Engine.Log("web view: " + name + " load " + url); }
    public void LoadURLWithData(string url) { Engine.Log("web view: " + name + " load with data " + url); }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        Engine.Log("web view: " + name + " margins " + left + "," + top + "," + right + "," + bottom);
    }

    public void SetVisibility(bool visibility)
    {
        Engine.Log("web view: " + name + " visible " + (visibility ? "true" : "false"));
    }
}

/// <summary>The download page's web view; logs its margins.</summary>
public class WebDownLoader : MonoBehaviour
{
    public void SetMargin(int left, int top, int right, int bottom)
    {
        Engine.Log("web view: " + name + " margins " + left + "," + top + "," + right + "," + bottom);
    }
}

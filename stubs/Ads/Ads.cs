// Stand-in for the ad SDKs (AdManager, AdType, AdWebViewMenu, ActWebView, InstallCheckPlugin):
// no ad is ever shown and nothing is installed; each call prints one line.
using System;
using UnityEngine;

public static class AdType
{
    public enum AdRectangleType { WebView }
}

public class AdManager : MonoBehaviour
{
    public static bool IsAd { get { return false; } }
    public AdType.AdRectangleType RectangleType { get { return AdType.AdRectangleType.WebView; } }

    static void Say(string call) { Console.WriteLine("[ad] " + call + " (no ad shown)"); }
    public void BannerShow(string name) { Say("BannerShow " + name); }
    public void BannerHide(string name) { Say("BannerHide " + name); }
    public void IconShow() { Say("IconShow"); }
    public void IconHide() { Say("IconHide"); }
    public void RectangleShow(string name) { Say("RectangleShow " + name); }
    public void RectangleHide(string name) { Say("RectangleHide " + name); }
    public void NendInterstitialShow() { Say("NendInterstitialShow"); }
    public void GoodAdShow() { Say("GoodAdShow"); }
}

public class AdWebViewMenu : MonoBehaviour
{
    public void SetVisibilityOn() { Console.WriteLine("[ad] hint web view on (no page shown)"); }
    public void SetVisibilityOff() { Console.WriteLine("[ad] hint web view off"); }
}

public class ActWebView : MonoBehaviour
{
    public bool visible;
    public void Init() { Console.WriteLine("[ad] ActWebView Init (no page shown)"); }
}

public class InstallCheckPlugin : MonoBehaviour
{
    public bool isInstalled(string package) { return false; }
}

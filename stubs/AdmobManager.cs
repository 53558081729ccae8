// Stand-in for the ad service, which is not rebuilt: it shows no ad and says what it would show.
using System;
using Rooster;

public class AdmobManager : SingletonGame<AdmobManager>
{
    public void ShowBanner() => Console.WriteLine("[ad] banner shown");
    public void HideBanner() => Console.WriteLine("[ad] banner hidden");
    public void RequestInterstitial() { }
    public void ShowInterstitialDirect() { }
}

// Stand-in for the ad service's GoogleAd singleton: no ad is fetched or shown; it keeps whether the
// banner shows and how many interstitials were shown.
public class GoogleAd
{
    public static readonly GoogleAd Instance = new GoogleAd();
    public bool bannerShown;
    public int interstitialsShown;

    public void RequestBanner() { }
    public void BannerShow() { bannerShown = true; }
    public void BannerHide() { bannerShown = false; }
    public void RequestInterstitial() { }
    public void showInterstitial() { interstitialsShown++; }
}

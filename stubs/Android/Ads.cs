// Plain stand-in for Google Mobile Ads (Android.Gms.Ads): a banner shows as [ad]; an interstitial
// loads at once (posted to the UI thread) and its Show prints "ad: interstitial <unit id>".
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using StandIn;

namespace Android.Gms.Ads
{
    public class AdRequest : Java.Lang.Object
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize : Java.Lang.Object
    {
        private AdSize(int width, int height) { Width = width; Height = height; }

        public int Width { get; }
        public int Height { get; }

        /// <summary>An anchored banner of the given width in dp.</summary>
        public static AdSize GetCurrentOrientationAnchoredAdaptiveBannerAdSize(Context context, int width) =>
            new AdSize(width, width < 468 ? 50 : 90);
    }

    public class LoadAdError : Java.Lang.Object { }

    public class AdView : View
    {
        public AdView(Context context) : base(context) { }

        public string AdUnitId { get; set; }
        public AdSize AdSize { get; set; }
        internal bool Loaded { get; private set; }

        /// <summary>
        /// Marks the banner loaded at once; the SDK loads it over the network.
        /// </summary>
        public void LoadAd(AdRequest adRequest) { Loaded = true; }

        internal override IEnumerable<string> Shows()
        {
            yield return Loaded ? "[ad]" : "[ad loading]";
        }
    }
}

namespace Android.Gms.Ads.Interstitial
{
    public abstract class InterstitialCallback : Java.Lang.Object
    {
        public virtual void OnAdLoaded(InterstitialAd interstitialAd) { }
        public virtual void OnAdFailedToLoad(LoadAdError p0) { }
    }

    public class InterstitialAd : Java.Lang.Object
    {
        private InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }

        public string AdUnitId { get; }

        /// <summary>
        /// The load always ends in OnAdLoaded here; the SDK can instead call OnAdFailedToLoad.
        /// </summary>
        public static void Load(Context context, string adUnitId, AdRequest adRequest, InterstitialCallback loadCallback) =>
            Device.Post(() => loadCallback.OnAdLoaded(new InterstitialAd(adUnitId)));

        public void Show(Activity activity) => Device.Print("ad: interstitial " + AdUnitId);
    }
}

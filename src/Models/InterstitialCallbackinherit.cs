/*
 * Handles an interstitial ad load: a loaded ad is stored in MainActivity's static field and shown
 * at once over MainActivity.Instance, while a failed load only calls the base handler.
 */
using Android.Gms.Ads.Interstitial;

namespace Mobile_Reviewer.Models
{
    public class InterstitialCallbackinherit : InterstitialCallback
    {
        public override void OnAdLoaded(InterstitialAd interstitialAd)
        {
            MainActivity.InterstitialAd = interstitialAd;
            interstitialAd.Show(MainActivity.Instance);
            base.OnAdLoaded(interstitialAd);
        }

        public override void OnAdFailedToLoad(Android.Gms.Ads.LoadAdError p0)
        {
            base.OnAdFailedToLoad(p0);
        }
    }
}

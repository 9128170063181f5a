/*
 * Holds app-wide static settings: banner ad objects assigned at run time, the server base address,
 * this app's id sent with feedback, an item limit and the ad unit ids.
 */
using Android.Gms.Ads;

namespace Mobile_Reviewer
    {
    public static class Globals
        {
        public static AdView BannerAds { get; set; }
        public static AdRequest AdRequest { get; set; }

        /// <summary>
        /// Base address of the online service; the setting REVIEWER_SERVER points it elsewhere.
        /// </summary>
        public static string Server => System.Environment.GetEnvironmentVariable("REVIEWER_SERVER") ?? "https://reviewer-api.example/api";

        /// <summary>
        /// Passed to SubmitFeedbackTaskAsync as the application id with each feedback submission.
        /// </summary>
        public const int ApplicationId = 4;

        public const int MaxItems = 30;

        public const string BannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
        public const string InterstitialAdUnitId_Exam = "YOUR_EXAM_INTERSTITIAL_AD_UNIT_ID";
        public const string InterstitialAdUnitId_Result = "YOUR_RESULT_INTERSTITIAL_AD_UNIT_ID";
        }
    }

/*
 * Builds a full-screen dimmed overlay holding a centered, spinning progress bar. It attaches the
 * overlay to the activity's content view and returns it hidden; callers show or hide it through
 * its Visibility. Each call attaches another new overlay.
 */
using Android.App;
using Android.Views;
using Android.Widget;

namespace Mobile_Reviewer.Helpers
{
    public static class ProgressOverlayHelper
    {
        public static RelativeLayout GetProgressOverlay(this Activity context)
        {
            var progressBar = new ProgressBar(context, null, Android.Resource.Attribute.ProgressBarStyleLarge);
            progressBar.Indeterminate = true;
            progressBar.Max = 100;

            var progressOverlay = new RelativeLayout(context);
            progressOverlay.SetBackgroundResource(Android.Resource.Drawable.ScreenBackgroundDarkTransparent);
            // Starts as Gone so that attaching it does not cover the screen until the caller makes
            // it visible.
            progressOverlay.Visibility = ViewStates.Gone;

            var rlFrame = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            rlFrame.SetMargins(0, 0, 0, 0);

            var lFrame = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            lFrame.AddRule(LayoutRules.CenterInParent);
            lFrame.SetMargins(0, 0, 0, 0);

            progressOverlay.AddView(progressBar, lFrame);

            // Android.Resource.Id.Content is the frame holding the activity's layout; the overlay
            // is added to it last, so it draws above that layout and fills it through rlFrame.
            var rootView = context.Window.DecorView.RootView.FindViewById<ViewGroup>(Android.Resource.Id.Content);

            rootView.AddView(progressOverlay, rlFrame);

            return progressOverlay;
        }
    }
}

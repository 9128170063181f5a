/*
 * Shows the splash theme as the launcher screen and waits three seconds off the UI thread. It then
 * starts MainActivity and closes the splash and the activities beneath it.
 */
using Android.App;
using Android.OS;
using System.Threading;
using System.Threading.Tasks;

namespace Mobile_Reviewer
{
    [Activity(Theme = "@style/App.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The thread only starts the async method; after its first await, the rest resumes on
            // a pool thread.
            Thread t = new Thread(() => {
                 InitializeThread();
             });

            t.Start();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// The empty override makes Back do nothing while the splash waits.
        /// </summary>
        public override void OnBackPressed() { }

        async void InitializeThread()
        {
            await Task.Delay(3000);
            // A splash destroyed meanwhile (recreated on rotation) leaves the launch to its new instance.
            if (IsDestroyed) return;
            StartActivity(new Android.Content.Intent(Application.Context, typeof(MainActivity)));
            // Closes this splash and the activities below it in the task, leaving MainActivity as
            // the remaining screen.
            FinishAffinity();
        }
    }
}

/*
 * Shows the main screen, where a list of categories is fetched from RequestManager, a slider sets
 * the maximum number of questions, and a tap on a category opens QuestionActivity. The fetch runs
 * off the UI thread and retries when no response comes back. It then shows either the list or a
 * retry panel, with UI changes posted back through RunOnUiThread. After a successful fetch, a
 * remote "version_no" value is compared with the installed build, and an update is forced if the
 * installed build is older. An anchored adaptive banner ad is added at the top of the content
 * layout.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Google.Android.Material.Slider;
using Mobile_Reviewer.Data;
using Mobile_Reviewer.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.AppCompat.Widget;
using Context = Android.Content.Context;
using Thread = System.Threading.Thread;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using Xamarin.Essentials;
using Java.Lang;
using System.Runtime.CompilerServices;

namespace Mobile_Reviewer
{
	[Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", AlwaysRetainTaskState = true)]
    public class MainActivity : AppCompatActivity
	{
		/// <summary>
		/// Written by the background fetch and read on the UI thread when an item is tapped, hence
		/// volatile. It stays null until the first OK response.
		/// </summary>
		private volatile List<Category> categories;

		private ListView listView;

		private LinearLayout load;

		private LinearLayout retry;

		private LinearLayout content;

		public static InterstitialAd InterstitialAd { get; set; }
		/// <summary>
		/// Requests a new interstitial for the given ad unit. The loaded ad is handed to the
		/// callback object, not returned here.
		/// </summary>
		public void ShowAds(string adUnit)
        {
			var adRequest = new AdRequest.Builder().Build();
			InterstitialAd.Load(this, adUnit, adRequest, new InterstitialCallbackinherit());
		}
		/// <summary>
		/// Set in OnCreate, so it refers to the most recently created instance of this activity.
		/// </summary>
		public static MainActivity Instance { get; set; }

		private SwipeRefreshLayout refresh;

		private Slider slider;

		private TextView txtItems;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			Xamarin.Essentials.Platform.Init(this, savedInstanceState);
			SetContentView(Resource.Layout.activity_main);
			Instance = this;

			// Toolbar
			Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
			toolbar.Title = Resources.GetString(Resource.String.app_name);
			SetSupportActionBar(toolbar);
			// Listview
			listView = FindViewById<ListView>(Resource.Id.listview);
			
			//// Progress controls
			load = FindViewById<LinearLayout>(Resource.Id.layout_load);
			retry = FindViewById<LinearLayout>(Resource.Id.layout_retry);
			//// General controls
			content = FindViewById<LinearLayout>(Resource.Id.layout_content);
			refresh = FindViewById<SwipeRefreshLayout>(Resource.Id.layout_refresh);
			slider = FindViewById<Slider>(Resource.Id.layout_slider);
			txtItems = FindViewById<TextView>(Resource.Id.txt_items);

			// Starting state: the loading panel is shown, while the retry panel and the list stay
			// hidden until the first fetch resolves.
			load.Visibility = ViewStates.Visible;
			retry.Visibility = ViewStates.Gone;


			refresh.Visibility = ViewStates.Gone;
			refresh.SetColorSchemeColors(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorPrimary)), new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorPrimaryDark)), new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorPrimary)), new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorPrimaryDark)));
			refresh.Refresh += HandleRefresh;

			// The range runs from 10 to Globals.MaxItems in steps of 5, starting at 15. For
			// example, if MaxItems were 50, the values would be 10, 15, …, 50.
			slider.ValueFrom = 10;
			slider.ValueTo = Globals.MaxItems;
			slider.StepSize = 5;
			slider.Value = 15;
			// Called once here so the label matches the starting value before any touch.
			UpdateItems();
			slider.Touch += Slider_Touch;

			GetCategories();

			retry.Click += LayoutRetry_Click;
			listView.Scroll += ListView_Scroll;
			listView.ItemClick += ListView_ItemClick;

			AdView adView = new AdView(this)
			{
				AdUnitId = Globals.BannerAdUnitId
			};
			var displayMetrics = DeviceDisplay.MainDisplayInfo;
			// Converts the pixel width to dp for the adaptive banner, so 1080 px at density 2.75
			// gives 392.
			var width = (int)(displayMetrics.Width / displayMetrics.Density);
			adView.AdSize = AdSize.GetCurrentOrientationAnchoredAdaptiveBannerAdSize(this, width);
			var adRequest = new AdRequest.Builder().Build();
			// The request is also stored in Globals.AdRequest.
			Globals.AdRequest = adRequest;
			adView.LoadAd(adRequest);

            // Index 0 places the banner above the other children of the content layout.
            content.AddView(adView, 0);
		}
        /// <summary>
        /// Left empty, so the back button does nothing here, and the menu's exit item is the way
        /// out.
        /// </summary>
        public override void OnBackPressed()
        {
			
		}
        private void Slider_Touch(object sender, View.TouchEventArgs e)
		{
			// Posted, so the label reads the value after the slider has handled this touch.
			slider.Post(UpdateItems);
			// Not marking the event handled lets the slider still process the touch and move its
			// thumb.
			e.Handled = false;
		}
		private void UpdateItems()
        {
			txtItems.Text = $"Maximum of {slider.Value} Questions";

		}
		private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// The chosen limit and category are passed through static properties on
			// QuestionActivity before it starts. e.Position lines up with categories because the
			// adapter was built from that same list.
			QuestionActivity.Max = (int)slider.Value;
			QuestionActivity.Category = categories[e.Position];
			StartActivity(new Intent(Android.App.Application.Context, typeof(QuestionActivity)));
		}

		private void HandleRefresh(object sender, EventArgs e)
		{
			GetCategories();
		}

		private void ListView_Scroll(object sender, AbsListView.ScrollEventArgs e)
		{
			// Pull-to-refresh is enabled only while the first row is visible, so pulling down
			// mid-list scrolls instead of reloading.
			refresh.Enabled = e.FirstVisibleItem == 0;
		}

		private void LayoutRetry_Click(object sender, EventArgs e)
		{
			// Resets the screen to the loading state before fetching again.
			refresh.Visibility = ViewStates.Gone;
			retry.Visibility = ViewStates.Gone;
			load.Visibility = ViewStates.Visible;
			GetCategories();
		}


		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.settings_menu, menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.settings_menu_exit:
					// Builds a non-cancelable confirmation dialog, so the user has to answer. "No"
					// just closes it, and "Yes" ends the process through JavaSystem.Exit(0).
					var builder = new AlertDialog.Builder(this);
					builder.SetTitle("Confirmation");
					builder.SetIcon(Resource.Drawable.exit);
					builder.SetCancelable(false);
					builder.SetMessage("Are you sure you want to exit?");
					builder.SetNegativeButton("No", (s, ev) =>
					{
						return;
					});
					builder.SetPositiveButton("Yes", (s, ev) =>
					{
						JavaSystem.Exit(0);
					});
					var dialog = builder.Create();
					dialog.Show();
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		private void CheckUpdate()
		{
			Thread t = new Thread(() =>
			{
				CheckUpdateThread();
			});
			t.Start();
		}

		/// <summary>
		/// Each call starts a new thread. Because GetCategoriesThread is async void, the thread
		/// only runs it until its first await.
		/// </summary>
		private void GetCategories()
		{
			Thread t = new Thread(() =>
			{
				GetCategoriesThread();
			});
			t.Start();
		}
		private async void GetCategoriesThread()
		{
            var result = await RequestManager.Manager.GetCategoriesTaskAsync(Globals.ApplicationId);

            // The refresh spinner is stopped after the first attempt, before any retries.
            RunOnUiThread(() =>
            {
                refresh.Refreshing = false;
            });
            int connectionRetry = 0;
            // After a null result, up to 8 more attempts are made, each preceded by a 1.5 s sleep.
            // Nine failures in a row therefore mean about 12 s of waiting before the retry panel
            // appears.
            while (connectionRetry < 8 && result == null)
            {
                Thread.Sleep(1500);
                connectionRetry += 1;
                result = await RequestManager.Manager.GetCategoriesTaskAsync(Globals.ApplicationId);
            }
            connectionRetry = 0;
            // Still null after every attempt, so the loading panel and list are hidden and the
            // retry panel is shown.
            if (result == null)
            {
                RunOnUiThread(() =>
                {
                    load.Visibility = ViewStates.Gone;
                    refresh.Visibility = ViewStates.Gone;
                    retry.Visibility = ViewStates.Visible;
                });
                return;
            }
            // Any other status code leaves the views as they are.
            if (result.Code == System.Net.HttpStatusCode.OK)
            {
                categories = result.ResponseData.Categories;
                RunOnUiThread(() =>
                {
                    listView.Adapter = new CategoriesAdapter(this, categories);
                    load.Visibility = ViewStates.Gone;
                    refresh.Visibility = ViewStates.Visible;
                    refresh.Refreshing = false;
                });
                // The version check runs only after the categories loaded with an OK status.
                CheckUpdate();

            }
        }
		private async void CheckUpdateThread()
        {
            var result = await RequestManager.Manager.GetMetadataTaskAsync(Globals.ApplicationId, "version_no");

            if (result == null)
            {
                return;
            }
            if (result.Code == System.Net.HttpStatusCode.OK)
            {
                RunOnUiThread(() =>
                {
                    // Both values are compared as integers: the remote "version_no" value and
                    // AppInfo.BuildString. A remote 12 against a build of 11 triggers the update
                    // dialog. Convert.ToInt32 throws on text that isn't a whole number.
                    int version = Convert.ToInt32(result.ResponseData.Value);
                    int device = Convert.ToInt32(AppInfo.BuildString);
                    if (version > device)
                    {
                        RequireUpdate();
                    }
                });
            }
        }

		private void RequireUpdate()
		{
			// This holds the app's display name for the dialog title, while PackageName below is
			// the Context's package id used in the store link.
			string packageName = Resources.GetString(Resource.String.app_name);
			MessageDialog md = new MessageDialog(this, $"A better version of {packageName} is here!",
				"Enjoy a faster and better experience with the latest version!\n\nPlus fixes for stability and performance!\n\nUpdate now to continue using this app.", Resource.Drawable.update, "Update Now!");

			// On close, the store app is opened through a market: URI. If no activity handles
			// that, the web store page is opened instead. The process exits either way, so the app
			// can't be used without updating.
			md.DialogClosed += delegate
			{
				if (!string.IsNullOrEmpty(PackageName))
				{
					try
					{
						var uri = Android.Net.Uri.Parse("market://details?id=" + PackageName);
						StartActivity(new Intent(Intent.ActionView, uri));
					}
					catch (ActivityNotFoundException)
					{
						var uri = Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + PackageName);
						StartActivity(new Intent(Intent.ActionView, uri));
					}
				}
				JavaSystem.Exit(0);
			};
			md.ShowDialog();
		}
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
		{
			// Forwards the result to Xamarin.Essentials so its pending permission requests can
			// complete.
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

	}
}

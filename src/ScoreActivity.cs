/*
 * Shows the result of an exam held in the static Questions list: total score, percentage, a
 * per-category breakdown and a doughnut chart of how many questions each category had. OnCreate
 * sets up the toolbar and views, hides the content behind a loading panel, and starts
 * GenerateScore. That worker thread has MainActivity show an interstitial ad and sleeps three
 * seconds. It then builds every figure and view on the UI thread and swaps the loading panel for
 * the content. Questions has to be assigned before this activity starts.
 */
using Android.App;
using Android.Content;
using System.Collections.ObjectModel;
using Com.Syncfusion.Charts;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Mobile_Reviewer.Models;
using System.Threading;
using System;
using AndroidX.AppCompat.Widget;
using AndroidX.AppCompat.App;
using Syncfusion.Licensing;

namespace Mobile_Reviewer
    {
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar")]
    public class ScoreActivity : AppCompatActivity
        {
        /// <summary>
        /// Static, so a caller can hand the exam's questions over before starting this activity. It
        /// is read only inside the UI-thread block of GenerateScoreThread.
        /// </summary>
        public static List<Question> Questions;

        private LinearLayout layoutMain;
        private LinearLayout load;

        private LinearLayout content;
        private TextView txtScore;
        private TextView txtRating;
        private Button btnMenu;

        protected override void OnCreate(Bundle savedInstanceState)
            {
            // The chart library licence is registered before base.OnCreate and before the layout
            // holding the SfChart is inflated.
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Score_Activity);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.action_toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.Title = "Exam Result";
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);

            layoutMain = FindViewById<LinearLayout>(Resource.Id.layout_Main);
            load = FindViewById<LinearLayout>(Resource.Id.load);

            content = FindViewById<LinearLayout>(Resource.Id.content);
            txtScore = FindViewById<TextView>(Resource.Id.txt_Score);
            txtRating = FindViewById<TextView>(Resource.Id.txt_Rating);
            btnMenu = FindViewById<Button>(Resource.Id.btn_Menu);
            btnMenu.Click += BtnMenu_Click;

            // The content stays hidden until GenerateScoreThread has filled it, so the loading
            // panel covers the ad delay.
            content.Visibility = ViewStates.Gone;
            load.Visibility = ViewStates.Visible;

            GenerateScore();
            }

        private void GenerateScore()
            {
            // A separate thread keeps the three-second sleep from freezing the UI.
            Thread task = new Thread(() =>
                {
                GenerateScoreThread();
                });

            task.Start();
            }

        private void GenerateScoreThread()
            {
            // Show a full page ads
            RunOnUiThread(() =>
            {
            // Reached through the static MainActivity.Instance, so that instance has to exist when
            // this runs.
            MainActivity.Instance.ShowAds(Globals.InterstitialAdUnitId_Result);
            });

            // Let ad show for a few seconds
            Thread.Sleep(3000);

            // Switch to UI thread
            RunOnUiThread(() =>
            {
            // Common variables
            int correct = Questions.Count(i => i.IsCorrect);
            // Rounds to the nearest whole percent: 7 of 9 gives 700 / 9 = 77.78, shown as 78%.
            // Math.Round rounds halves to even, so 1 of 8 (12.5) shows as 12%.
            int rating = (int)Math.Round((double)(100 * correct) / Questions.Count);

            txtScore.Text = $"{correct}/{Questions.Count}";
            txtRating.Text = $"{rating:n0}%";

            // Find chart view
            var chart = FindViewById<Com.Syncfusion.Charts.SfChart>(Resource.Id.sfChart);

            // Set title
            chart.Title.Text = "Coverage";

            // Bind data
            ObservableCollection<ChartData> chartData = new ObservableCollection<ChartData>();

            // Get all relevant category from the questions
            List<string> categories = Questions.Select(i => i.Category).Distinct().ToList();

            // Aggregate number of question per category
            foreach (string category in categories)
                {
                // Each category rescans the whole list twice. For example, a category with 3
                // questions and 2 correct yields the row "2/3 (67%)" and a chart slice of size 3.
                int totalQuestionPerCategory = Questions.Count(i => i.Category == category);
                int totalCorrectPerCategory = Questions.Count(i => (i.Category == category) && i.IsCorrect);
                int rate = (int)Math.Round((double)(100 * totalCorrectPerCategory) / totalQuestionPerCategory);

                // The chart gets the question count, not the correct count, so slice sizes show
                // how the exam covered each category rather than the score.
                chartData.Add(new ChartData(category, totalQuestionPerCategory));

                // Show on UI
                LinearLayout layout = new LinearLayout(this);

                LinearLayout.LayoutParams ll = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                ll.SetMargins(30, 20, 30, 20);
                layout.LayoutParameters = ll;

                layout.Orientation = Orientation.Horizontal;

                LinearLayout.LayoutParams lp1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                // Weight 1 lets the category name take the spare width, which pushes the score
                // text to the right edge.
                lp1.Weight = 1.0f;

                TextView txt1 = new TextView(this);
                txt1.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
                txt1.LayoutParameters = lp1;
                txt1.Text = category;
                txt1.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;

                LinearLayout.LayoutParams lp2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);

                TextView txt2 = new TextView(this);
                txt2.LayoutParameters = lp2;
                txt2.Text = $"{totalCorrectPerCategory}/{totalQuestionPerCategory} ({rate}%)";
                txt2.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;

                layout.AddView(txt1);
                layout.AddView(txt2);

                // Rows are appended in the order each category first appears in Questions, since
                // Distinct keeps first-seen order.
                layoutMain.AddView(layout);
                }

            chart.Legend.StrokeColor = Android.Graphics.Color.LightBlue;
            chart.Legend.StrokeWidth = 5;
            chart.Legend.MarginTop = 5;
            chart.Legend.MarginBottom = 5;
            chart.Legend.MarginLeft = 5;
            chart.Legend.MarginRight = 5;

            chart.Legend.CornerRadius = new ChartCornerRadius(5);

            chart.Legend.OverflowMode = Com.Syncfusion.Charts.ChartLegendOverflowMode.Wrap;
            chart.Legend.Visibility = Com.Syncfusion.Charts.Visibility.Visible;

            // Define series
            DoughnutSeries series = new DoughnutSeries();

            series.ItemsSource = chartData;

            // These strings must match the ChartData property names exactly, because the series
            // reads the values by name.
            series.XBindingPath = "Category";
            series.YBindingPath = "Items";

            series.ExplodableOnTouch = true;

            series.SmartLabelsEnabled = true;
            series.ConnectorType = Com.Syncfusion.Charts.ConnectorType.Curve;
            series.DataMarker.ShowLabel = true;
            series.DataMarkerPosition = Com.Syncfusion.Charts.CircularSeriesDataMarkerPosition.OutsideExtended;
            // Each label shows its slice's share of all questions as a percentage.
            series.DataMarker.LabelContent = Com.Syncfusion.Charts.LabelContent.Percentage;

            chart.Series.Add(series);

            // The panels are swapped last, after every row and the series exist, so the content
            // appears complete.
            load.Visibility = ViewStates.Gone;
            content.Visibility = ViewStates.Visible;
            });
            }

        /// <summary>
        /// Finish returns to whichever activity started this one.
        /// </summary>
        private void BtnMenu_Click(object sender, System.EventArgs e)
            {
            // Navigate back
            Finish();
            }

        public override bool OnCreateOptionsMenu(IMenu menu)
            {
            MenuInflater.Inflate(Resource.Menu.toolbar_workspace, menu);
            return true;
            }

        public override void OnBackPressed()
            {
            Finish();
            }

        /// <summary>
        /// The toolbar's up arrow closes the screen just as back and the menu button do.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
            {
            switch (item.ItemId)
                {
                case Android.Resource.Id.Home:
                    Finish();
                    break;
                }

            return base.OnOptionsItemSelected(item);
            }

        /// <summary>
        /// Row type for the doughnut series; Category and Items are read through the binding paths
        /// set on the series.
        /// </summary>
        public class ChartData
            {
            public ChartData(string category, int items)
                {
                Category = category;
                Items = items;
                }

            public string Category { get; set; }
            public int Items { get; set; }
            }
        }
    }

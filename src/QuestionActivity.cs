/*
 * Runs a multiple-choice quiz screen. It fetches a category's questions away from the UI thread,
 * retrying while the request yields nothing, then shows them one at a time with up to eight
 * options. Each option button carries a power-of-two tag, and taps toggle a parallel array of
 * selection flags. When the number of selected options equals the question's answer count, the
 * tags are summed into a mask, compared with the answer, and the question is graded with sound,
 * colours and an explanation, then locked. NextQuestion resets that shared state and advances,
 * handing the list to the score screen after the last question.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.Core.Text;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System.Threading;
using System.Net.Http;
using Android.Net;
using Android.Graphics;
using Android.Content.Res;
using Android.Provider;
using File = Java.IO.File;
using Android.Media;

using Xamarin.Essentials;
using Mobile_Reviewer.Models;
using Android.Text;
using Android.Text.Style;
using Nancy;
using Nancy.Helpers;
using Mobile_Reviewer.Data;

namespace Mobile_Reviewer
{
    [Activity(Label = "@string/app_name", Theme = "@style/App.Question")]
    public class QuestionActivity : AppCompatActivity
    {
        /// <summary>
        /// Option tints: blue marks a selected option before grading, gray an unselected one (Reset
        /// restores it), green any correct option after grading, and red a chosen wrong option.
        /// </summary>
        private Color colorRed = Color.ParseColor("#D32F2F");
        private Color colorGreen = Color.ParseColor("#2E7D32");
        private Color colorBlue = Color.ParseColor("#1565C0");
        private Color colorGray = Color.ParseColor("#424242");
        /// <summary>
        /// Written by the loader away from the UI thread and read on the UI thread by NextQuestion.
        /// </summary>
        private volatile List<Question> questions;
        private LinearLayout load;
        private LinearLayout retry;
        private LinearLayout content;
        private LinearLayout answer;
        private ScrollView scroll;
        private TextView txtScore;
        private TextView txtItemNo;
        private TextView txtQuestion;
        private TextView txtExplanation;
        private TextView txtAnswer;
        private ImageView imgAnswer;
        private LinearLayout layoutA;
        private LinearLayout layoutB;
        private LinearLayout layoutC;
        private LinearLayout layoutD;
        private LinearLayout layoutE;
        private LinearLayout layoutF;
        private LinearLayout layoutG;
        private LinearLayout layoutH;
        private ImageView imgA;
        private ImageView imgB;
        private ImageView imgC;
        private ImageView imgD;
        private ImageView imgE;
        private ImageView imgF;
        private ImageView imgG;
        private ImageView imgH;
        private Button btnOptionA;
        private Button btnOptionB;
        private Button btnOptionC;
        private Button btnOptionD;
        private Button btnOptionE;
        private Button btnOptionF;
        private Button btnOptionG;
        private Button btnOptionH;
        /// <summary>
        /// These values only seed btnOptionStates in OnCreate; selection is then tracked in that
        /// array, so toggling never changes these fields.
        /// </summary>
        private bool btnOptionAChecked;
        private bool btnOptionBChecked;
        private bool btnOptionCChecked;
        private bool btnOptionDChecked;
        private bool btnOptionEChecked;
        private bool btnOptionFChecked;
        private bool btnOptionGChecked;
        private bool btnOptionHChecked;
        /// <summary>
        /// Parallel arrays: the same index, 0 to 7 for A to H, addresses a row's layout, circle
        /// image, button, selection flag and choiceLetters entry.
        /// </summary>
        private LinearLayout[] layoutOptions;
        private ImageView[] imgOptions;
        private Button[] btnOptions;
        private bool[] btnOptionStates;
        private Button btnFeedback;
        private Button btnNext;
        private string[] choiceLetters = new string[] { "A", "B", "C", "D", "E", "F", "G", "H" };
        /// <summary>
        /// The question on screen; grading writes IsAnswered and IsCorrect onto it, so the list
        /// handed to ScoreActivity carries each result.
        /// </summary>
        private Question _problem;
        /// <summary>
        /// Counts correctly answered questions and is shown as "Score: n" after each grading.
        /// </summary>
        private int _score;
        FeedbackMenuDialog feedbackMenuDialog;
        /// <summary>
        /// Index of the next question to show; NextQuestion increments it after rendering, so the
        /// displayed item is questionIndex - 1.
        /// </summary>
        private int questionIndex;
        /// <summary>
        /// One entry is picked at random per correct answer; some entries appear twice, so those
        /// are drawn more often.
        /// </summary>
        private string[] correctResponses = new string[] { "Superb!", "Fantastic!", "Excellent!", "Good job!", "You’re on the right track now!", "Keep up the great work!", "Good job! Keep it up!", "Keep up the hard work!", "You’re doing a great job!", "That’s coming along nicely!", "Now you’ve got the hang of it!", "You made it look easy!", "You’ve almost mastered that!", "Keep it up!", "You’re learning fast!", "You’re getting better every day!", "Way to go!", "Well, look at you go!", "Nice work!", "Now that’s what I call a fine job!", "Good going!", "Well done!", "That’s the right way to do it!", "Nothing can stop you now!", "Sensational!", "You make it look easy!", "Right on!", "Terrific!", "Way to go!", "You are doing a good job!", "You are learning fast!", "You are very good at that!", "You must have been practicing!", "You remembered!", "You’re doing a great job!", "You’re getting better and better!", "You’re getting better every day!", "You’re learning fast!", "You’re on the right track now!", "You’re really improving!" };
        private System.Random responseRandom = new System.Random();
        /// <summary>
        /// Static inputs read on every fetch attempt; Category must be set, and not null, before
        /// this activity starts loading, or Category.Id throws.
        /// </summary>
        public static int Max { get; set; }
        public static Category Category { get; set; }

        #region Multimedia
        /// <summary>
        /// Both players are loaded and prepared in OnCreate and released in OnDestroy, so they are
        /// usable only between those two calls.
        /// </summary>
        protected MediaPlayer playerCorrect = new MediaPlayer();
        protected MediaPlayer playerWrong = new MediaPlayer();
        #endregion
        /// <summary>
        /// Order matters here: views are found, sounds prepared, parallel arrays built and tags
        /// assigned before GetQuestions starts. The loader touches views only through
        /// RunOnUiThread, and those posts run after this method returns.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.activity_question);

            // Feedback
            feedbackMenuDialog = new FeedbackMenuDialog(this);


            // Initialize view components
            load = FindViewById<LinearLayout>(Resource.Id.layoutLoad);
            retry = FindViewById<LinearLayout>(Resource.Id.layoutRetry);
            content = FindViewById<LinearLayout>(Resource.Id.layoutContent);
            answer = FindViewById<LinearLayout>(Resource.Id.layoutAnswer);
            scroll = FindViewById<ScrollView>(Resource.Id.scrollQuestion);
            layoutA = FindViewById<LinearLayout>(Resource.Id.layoutOptionA);
            layoutB = FindViewById<LinearLayout>(Resource.Id.layoutOptionB);
            layoutC = FindViewById<LinearLayout>(Resource.Id.layoutOptionC);
            layoutD = FindViewById<LinearLayout>(Resource.Id.layoutOptionD);
            layoutE = FindViewById<LinearLayout>(Resource.Id.layoutOptionE);
            layoutF = FindViewById<LinearLayout>(Resource.Id.layoutOptionF);
            layoutG = FindViewById<LinearLayout>(Resource.Id.layoutOptionG);
            layoutH = FindViewById<LinearLayout>(Resource.Id.layoutOptionH);
            imgA = FindViewById<ImageView>(Resource.Id.imgA);
            imgB = FindViewById<ImageView>(Resource.Id.imgB);
            imgC = FindViewById<ImageView>(Resource.Id.imgC);
            imgD = FindViewById<ImageView>(Resource.Id.imgD);
            imgE = FindViewById<ImageView>(Resource.Id.imgE);
            imgF = FindViewById<ImageView>(Resource.Id.imgF);
            imgG = FindViewById<ImageView>(Resource.Id.imgG);
            imgH = FindViewById<ImageView>(Resource.Id.imgH);

            #region Media
            // Each descriptor addresses a packaged asset by offset and length, which is why
            // SetDataSource is given StartOffset and Length rather than just the descriptor.
            Android.Content.Res.AssetFileDescriptor afdCorrect = this.Assets.OpenFd("correct_answer.mp3");
            Android.Content.Res.AssetFileDescriptor afdWrong = this.Assets.OpenFd("wrong_answer.mp3");


            playerCorrect.SetDataSource(afdCorrect.FileDescriptor, afdCorrect.StartOffset, afdCorrect.Length);
            playerCorrect.SetVolume(1f, 1f);
            // Preparing synchronously here lets PlaySound call Start at once on the first graded
            // answer.
            playerCorrect.Prepare();

            playerWrong.SetDataSource(afdWrong.FileDescriptor, afdWrong.StartOffset, afdWrong.Length);
            playerWrong.SetVolume(1f, 1f);
            playerWrong.Prepare();
            // The descriptors are closed only after both players have been given their data source
            // and prepared.
            afdCorrect.Close();
            afdWrong.Close();
            #endregion



            txtScore = FindViewById<TextView>(Resource.Id.txtScore);
            txtItemNo = FindViewById<TextView>(Resource.Id.txtItemNo);
            txtQuestion = FindViewById<TextView>(Resource.Id.txtQuestion);
            txtExplanation = FindViewById<TextView>(Resource.Id.txtExplanation);
            txtAnswer = FindViewById<TextView>(Resource.Id.txtAnswer);
            btnOptionA = FindViewById<Button>(Resource.Id.btnOptionA);
            btnOptionB = FindViewById<Button>(Resource.Id.btnOptionB);
            btnOptionC = FindViewById<Button>(Resource.Id.btnOptionC);
            btnOptionD = FindViewById<Button>(Resource.Id.btnOptionD);
            btnOptionE = FindViewById<Button>(Resource.Id.btnOptionE);
            btnOptionF = FindViewById<Button>(Resource.Id.btnOptionF);
            btnOptionG = FindViewById<Button>(Resource.Id.btnOptionG);
            btnOptionH = FindViewById<Button>(Resource.Id.btnOptionH);
            btnFeedback = FindViewById<Button>(Resource.Id.btnFeedback);
            btnNext = FindViewById<Button>(Resource.Id.btnNext);
            imgAnswer = FindViewById<ImageView>(Resource.Id.imgAnswer);

            this.layoutOptions = new LinearLayout[]
            {
                layoutA, layoutB, layoutC, layoutD, layoutE, layoutF, layoutG, layoutH
            };

            this.imgOptions = new ImageView[]
            {
                imgA, imgB, imgC, imgD, imgE, imgF, imgG, imgH
            };

            this.btnOptions = new Button[]
            {
                btnOptionA, btnOptionB, btnOptionC, btnOptionD, btnOptionE, btnOptionF, btnOptionG, btnOptionH
            };

            this.btnOptionStates = new bool[]
            {
                btnOptionAChecked, btnOptionBChecked, btnOptionCChecked, btnOptionDChecked, btnOptionEChecked, btnOptionFChecked, btnOptionGChecked, btnOptionHChecked
            };

            foreach(var btn in btnOptions)
            {
                // Clearing the transformation method shows option text as given instead of letting
                // the button style change its case.
                btn.TransformationMethod = null;
                btn.Click += Btn_Click;
            }


            // Powers of two make every selection sum to a unique mask; selecting A and C gives 1 +
            // 4 = 5. TagToIndex maps each tag back to its array index.
            btnOptionA.Tag = 1;
            btnOptionB.Tag = 2;
            btnOptionC.Tag = 4;
            btnOptionD.Tag = 8;
            btnOptionE.Tag = 16;
            btnOptionF.Tag = 32;
            btnOptionG.Tag = 64;
            btnOptionH.Tag = 128;

            // The circle letters are set as backgrounds in Reset, so the image sources start
            // empty.
            imgAnswer.SetImageDrawable(null);

            imgA.SetImageDrawable(null);
            imgB.SetImageDrawable(null);
            imgC.SetImageDrawable(null);
            imgD.SetImageDrawable(null);
            imgE.SetImageDrawable(null);
            imgF.SetImageDrawable(null);
            imgG.SetImageDrawable(null);
            imgH.SetImageDrawable(null);

            // Only the loading view shows until the loader switches to content or, after failed
            // attempts, to retry.
            content.Visibility = ViewStates.Gone;
            retry.Visibility = ViewStates.Gone;
            answer.Visibility = ViewStates.Gone;
            load.Visibility = ViewStates.Visible;

            GetQuestions();

            retry.Click += LayoutRetry_Click;
            btnNext.Click += BtnNext_Click;
            var adView = new Android.Gms.Ads.AdView(this);
            adView.AdUnitId = Globals.BannerAdUnitId;
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // The adaptive banner needs a width in density-independent units: for example, 1080 px
            // / 2.625 ≈ 411.
            var width = (int)(mainDisplayInfo.Width / mainDisplayInfo.Density);
            adView.AdSize = Android.Gms.Ads.AdSize.GetCurrentOrientationAnchoredAdaptiveBannerAdSize(this, width);
            adView.LoadAd(Globals.AdRequest);
            // Inserted as the second child of the content layout.
            content.AddView(adView, 1);

            btnFeedback.Click += BtnFeedback_Click;
            feedbackMenuDialog.FeedBackSelected += FeedbackMenuDialog_FeedBackSelected;
        }

        /// <summary>
        /// The feedback button only becomes visible after grading, so _problem is set by the time a
        /// type is chosen here.
        /// </summary>
        private void FeedbackMenuDialog_FeedBackSelected(FeedbackMenuDialog.FeedbackType type)
        {

            feedbackMenuDialog.CloseDialog();
            FeedbackDialog dialog = new FeedbackDialog(this, type, _problem.Id);
            dialog.ShowDialog();
        }

        private void BtnFeedback_Click(object sender, EventArgs e)
        {
           
            feedbackMenuDialog.ShowDialog();
        }

        protected override void OnDestroy()
        {
            playerCorrect.Release();
            playerWrong.Release();
            base.OnDestroy();
        }

        /// <summary>
        /// These work on the shared Globals.BannerAds view, not the per-activity banner created in
        /// OnCreate; AddBannerAds appends it at the end of content.
        /// </summary>
        public void RemoveBannerAds()
        {
            content.RemoveView(Globals.BannerAds);
        }

        public void AddBannerAds()
        {
            content.AddView(Globals.BannerAds);
        }

        #region Audio
        /// <summary>
        /// If the clip is still playing, it is stopped and prepared again before Start, so a quick
        /// second answer replays the sound from the beginning.
        /// </summary>
        private void PlaySound(bool isCorrect = false)
        {
            if (isCorrect)
            {
                if (playerCorrect.IsPlaying)
                {
                    playerCorrect.Stop();
                    playerCorrect.Prepare();
                }

                playerCorrect.Start();
            }
            else
            {
                if (playerWrong.IsPlaying)
                {
                    playerWrong.Stop();
                    playerWrong.Prepare();
                }

                playerWrong.Start();
            }
        }
        #endregion
        /// <summary>
        /// Taps are ignored once the question is graded. Each tap toggles one flag and its tint,
        /// then CheckAnswer decides whether enough options are selected to grade.
        /// </summary>
        private void Btn_Click(object sender, EventArgs e)
        {
            if (_problem.IsAnswered)
                return;

            var obj = sender as Button;
            // The tag is a boxed int; any tag other than the eight powers of two maps to index 0.
            int i = TagToIndex((int)obj.Tag);

            // change state for selected buttons
            btnOptionStates[i] = !btnOptionStates[i];

            if (btnOptionStates[i])
                obj.Background.SetTint(colorBlue);
            else
                obj.Background.SetTint(colorGray);




            CheckAnswer();
        }

        /// <summary>
        /// Sums the tags of the selected buttons: with B and D selected, the mask is 2 + 8 = 10,
        /// which must equal _problem.Answer to count as correct.
        /// </summary>
        private int SelectedAnswerMask()
        {
            var answer = 0;
            for (int i = 0; i < btnOptions.Length; i++)
            {
                if (btnOptionStates[i])
                {
                    answer += Convert.ToInt32(btnOptions[i].Tag);
                }
            }
            return answer;
        }

        private int SelectedAnswerCount()
        {
            return btnOptionStates.Where(btnState => btnState).Count();
        }

        /// <summary>
        /// Inverse of the tags assigned in OnCreate (1→0, 2→1, … 128→7); any other value falls to
        /// 0.
        /// </summary>
        private int TagToIndex(int tag)
        {
            switch (tag)
            {
                case 1:
                    return 0;
                case 2:
                    return 1;
                case 4:
                    return 2;
                case 8:
                    return 3;
                case 16:
                    return 4;
                case 32:
                    return 5;
                case 64:
                    return 6;
                case 128:
                    return 7;
                default:
                    return 0;
            }
        }

        private string GetCorrectResponse()
        {
            int index = responseRandom.Next(0, correctResponses.Length);
            return correctResponses[index];
        }

        /// <summary>
        /// Grading starts only when the selection count equals AnswerCount. With AnswerCount 2, one
        /// tap does nothing, a second tap on another option grades, and deselecting first lowers
        /// the count so nothing is graded yet.
        /// </summary>
        private void CheckAnswer()
        {

            if (_problem.AnswerCount == SelectedAnswerCount())
            {
                // Set before the mask comparison, so both right and wrong answers lock the
                // question against further taps.
                _problem.IsAnswered = true;

                if (_problem.Answer == SelectedAnswerMask())
                {
                    // correct answer
                    _problem.IsCorrect = true;
                    _score++;
                    PlaySound(isCorrect: true);
                    imgAnswer.SetBackgroundResource(Resource.Drawable.ic_correct);


                    txtAnswer.Text = GetCorrectResponse();
                    txtAnswer.SetTextColor(Android.Graphics.Color.White);
                    txtAnswer.SetBackgroundResource(Resource.Drawable.correct_answer);

                }
                else
                {
                    // wrong answer
                    PlaySound(isCorrect: false);
                    imgAnswer.SetBackgroundResource(Resource.Drawable.ic_wrong);

                    txtAnswer.Text = "Wrong answer!";
                    txtAnswer.SetTextColor(Android.Graphics.Color.White);
                    txtAnswer.SetBackgroundResource(Resource.Drawable.wrong_answer);

                }

                // Selected options turn green or red; unselected options that were correct also
                // turn green, revealing missed answers. Unselected wrong options keep their gray
                // tint. The bound comes from AnswerPattern, which indexes the eight-entry arrays.
                for (int i = 0; i < _problem.AnswerPattern.Count(); i++)
                {
                    if (btnOptionStates[i])
                    {
                        if (_problem.AnswerPattern[i])
                        {
                            imgOptions[i].SetBackgroundResource(Resource.Drawable.circle_correct);
                            btnOptions[i].Background.SetTint(colorGreen);
                        }
                        else
                        {
                            imgOptions[i].SetBackgroundResource(Resource.Drawable.circle_wrong);
                            btnOptions[i].Background.SetTint(colorRed);
                        }
                    }
                    else
                    {
                        if (_problem.AnswerPattern[i])
                        {
                            imgOptions[i].SetBackgroundResource(Resource.Drawable.circle_correct);
                            btnOptions[i].Background.SetTint(colorGreen);
                        }
                    }
                }

                // Show explanation
                answer.Visibility = ViewStates.Visible;
                btnNext.Visibility = ViewStates.Visible;
                btnFeedback.Visibility = ViewStates.Visible;

                // Scrolls to the grading panel first, then further to the explanation when one is
                // shown.
                scroll.ScrollTo(0, answer.Bottom);

                if (!string.IsNullOrEmpty(_problem.Explanation))
                {
                    // With an image, the explanation goes through GetSpannableText, which
                    // HTML-encodes it.
                    if (_problem.TagHasImageX)
                    {
                      txtExplanation.TextFormatted = GetSpannableText(_problem.Explanation, _problem.TagImageX.Image);
                    }
                    else
                    {
                        // Explanations without an image are not HTML-encoded before rendering,
                        // unlike question and option text, so any markup in them takes effect.
                        txtExplanation.TextFormatted = HtmlCompat.FromHtml(_problem.Explanation.Replace("\n", "<br>"), HtmlCompat.FromHtmlModeLegacy);
                    }
                    txtExplanation.Visibility = ViewStates.Visible;
                    scroll.ScrollTo(0, txtExplanation.Bottom);
                }

                // The score text changes only when a question is graded.
                txtScore.Text = $"Score: {_score}";
            }
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            NextQuestion();
        }

        /// <summary>
        /// Puts the screen back into the loading state and restarts the whole fetch, including its
        /// retry loop.
        /// </summary>
        private void LayoutRetry_Click(object sender, EventArgs e)
        {
            content.Visibility = ViewStates.Gone;
            retry.Visibility = ViewStates.Gone;
            load.Visibility = ViewStates.Visible;
            GetQuestions();
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.main_menu, menu);
            return true;
        }
        /// <summary>
        /// The home button opens the confirmation dialog but still passes the item to the base
        /// handler.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                CancelExam();
            }
            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// Back does not call the base method, so it never closes the screen directly; only "Yes"
        /// in CancelExam does.
        /// </summary>
        public override void OnBackPressed()
        {
            CancelExam();
        }
        /// <summary>
        /// The dialog cannot be dismissed by tapping outside or pressing back, so one of the two
        /// buttons must be chosen; "No" just closes it.
        /// </summary>
        public void CancelExam()
        {
            AndroidX.AppCompat.App.AlertDialog.Builder alert = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
            alert.SetTitle("Unfinished Exam");
            alert.SetCancelable(false);
            alert.SetMessage("Are you sure you want to cancel current exam?");
            alert.SetNegativeButton("No", delegate
            {
                return;
            });
            alert.SetPositiveButton("Yes", delegate
            {
                Finish();
            });
            alert.Create().Show();
        }

        /// <summary>
        /// Starts the fetch on a new thread so waiting and sleeping never block the UI thread.
        /// </summary>
        private void GetQuestions()
        {
            var workThread = new Thread(() =>
            {
                GetQuestionsThread();
            });
            workThread.Start();
        }

        /// <summary>
        /// Every view change here goes through RunOnUiThread, because this code runs away from the
        /// UI thread.
        /// </summary>
        private async void GetQuestionsThread()
        {
            var request = await RequestManager.Manager.GetQuestionsTaskAsync(Globals.ApplicationId, Category.Id, Max);

            var connectionRetry = 0;
            // One initial attempt plus up to 8 retries, each retry preceded by a 1.5 s sleep: at
            // most 9 requests and about 12 s of waiting before the retry view appears.
            while (connectionRetry < 8 && request == null)
            {
                Thread.Sleep(1500);
                connectionRetry++;
                request = await RequestManager.Manager.GetQuestionsTaskAsync(Globals.ApplicationId, Category.Id, Max);
            }
            connectionRetry = 0;

            if (request == null)
            {
                RunOnUiThread(() =>
                {
                    load.Visibility = ViewStates.Gone;
                    content.Visibility = ViewStates.Gone;
                    retry.Visibility = ViewStates.Visible;
                });
                return;
            }

            // Any non-null response with a status other than OK changes no views here.
            if (request.Code == System.Net.HttpStatusCode.OK)
            {
                questions = request.ResponseData.Questions;

                // Shows an interstitial, waits 3 s on this thread, then shows the first question.
                RunOnUiThread(()=> {
                    MainActivity.Instance.ShowAds(Globals.InterstitialAdUnitId_Exam);
                });

                Thread.Sleep(3000);

                RunOnUiThread(()=> {
                    // NextQuestion fills the views before the content is made visible, so the
                    // first question never appears empty.
                    NextQuestion();
                    load.Visibility = ViewStates.Gone;
                    content.Visibility = ViewStates.Visible;
                });
            }
        }


        //Spannable text handling
        public ISpannable GetSpannableText(string text, Bitmap bitmap)
        {
            // The image marker is swapped for plain text before HTML encoding, so encoding cannot
            // alter it; as elsewhere, only line breaks then act as markup. The plain marker is
            // then located to place the image.
            string t=  text.Replace("<image=0>", "..image0..");
            t = HtmlCompat.FromHtml(HttpUtility.HtmlEncode(t).Replace("\n", "<br>"), HtmlCompat.FromHtmlModeLegacy).ToString();


            // One span object wraps the bitmap; it is sized below and attached at the marker
            // positions.
            var imageSpan = new Android.Text.Style.ImageSpan(this, bitmap);
            var s = new SpannableString(t);
            var needle = "..image0..";
            var indexes = Mobile_Reviewer.Helpers.StringHelper.IndexesOf(s.ToString(), needle);
            // Scales the image to fit within 80% of the screen in both directions while keeping
            // its aspect ratio. For example, on a 1080×1920 screen a 500×400 image gives ratios
            // 864/500 = 1.728 and 1536/400 = 3.84. The smaller, 1.728, is used, giving bounds of
            // 864×691.
            var width = DeviceDisplay.MainDisplayInfo.Width * 0.8;
            var height = DeviceDisplay.MainDisplayInfo.Height * 0.8;

            var resizeRatioWidth = width / imageSpan.Drawable.IntrinsicWidth;
            var resizeRatioHeight = height / imageSpan.Drawable.IntrinsicHeight;

            var resizeRatio = resizeRatioWidth < resizeRatioHeight ? resizeRatioWidth : resizeRatioHeight;
            var resizedHeight = Convert.ToInt32(imageSpan.Drawable.IntrinsicHeight * resizeRatio);
            var resizedWidth = Convert.ToInt32(imageSpan.Drawable.IntrinsicWidth * resizeRatio);
            imageSpan.Drawable.SetBounds(0, 0, resizedWidth, resizedHeight);

            // For each marker, ImageSpans lying wholly inside it are removed. If any span overlaps
            // the marker without being contained, that marker is left without an image.
            foreach (var index in indexes)
            {
                bool hasImageSpans = true;
                var spans = s.GetSpans(index, index + needle.Length, Java.Lang.Class.FromType(typeof(Android.Text.Style.ImageSpan)));
                foreach (Android.Text.Style.ImageSpan sp in spans)
                {
                    var start = s.GetSpanStart(sp);
                    var end = s.GetSpanEnd(sp);
                    if (start >= index && end <= index + needle.Length)
                    {
                        s.RemoveSpan(sp);
                        continue;
                    }
                    hasImageSpans = false;
                    break;
                }
                if (hasImageSpans)
                    s.SetSpan(imageSpan, index, index + needle.Length, Android.Text.SpanTypes.ExclusiveExclusive);
            }
            return s;
        }

        /// <summary>
        /// Clears everything the previous grading changed: tints go to gray, all selection flags to
        /// false, circles back to their letter backgrounds, and the grading panel, Next, Feedback
        /// and explanation are hidden.
        /// </summary>
        private void Reset()
        {
            foreach(var btn in btnOptions)
            {
                btn.Background.SetTint(colorGray);
            }

            for(int i = 0; i < btnOptionStates.Length; i++)
            {
                btnOptionStates[i] = false;
            }

            imgA.SetBackgroundResource(Resource.Drawable.circle_a);
            imgB.SetBackgroundResource(Resource.Drawable.circle_b);
            imgC.SetBackgroundResource(Resource.Drawable.circle_c);
            imgD.SetBackgroundResource(Resource.Drawable.circle_d);
            imgE.SetBackgroundResource(Resource.Drawable.circle_e);
            imgF.SetBackgroundResource(Resource.Drawable.circle_f);
            imgG.SetBackgroundResource(Resource.Drawable.circle_g);
            imgH.SetBackgroundResource(Resource.Drawable.circle_h);

            answer.Visibility = ViewStates.Gone;
            btnNext.Visibility = ViewStates.Gone;
            btnFeedback.Visibility = ViewStates.Gone;
            txtExplanation.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Displays questions[questionIndex], then advances the index. Past the last question, it
        /// hands the list to ScoreActivity through a static property, starts that screen and
        /// finishes this one.
        /// </summary>
        private void NextQuestion()
        {
            System.GC.Collect();
            if (questionIndex >= questions.Count)
            {
                ScoreActivity.Questions = questions;
                StartActivity(new Intent(Android.App.Application.Context, typeof(ScoreActivity)));
                Finish();
                return;
            }
            // The count is 1-based, for example "3 of 10" when questionIndex is 2.
            txtItemNo.Text = $"{questionIndex + 1} of {questions.Count}";
            Reset();

            _problem = questions[questionIndex];

            // Order matches choiceLetters and the parallel arrays, so index i is letter i.
            var options = new string[] { _problem.A, _problem.B, _problem.C, _problem.D, _problem.E, _problem.F, _problem.G, _problem.H };
            // Question text
            if (_problem.TagHasImageQ)
            {
                txtQuestion.TextFormatted = GetSpannableText(_problem.Q, _problem.TagImageQ.Image);
            }
            else
            {
                // Text is HTML-encoded before newlines become <br>, so line breaks are the only
                // markup that takes effect.
                txtQuestion.TextFormatted = HtmlCompat.FromHtml(HttpUtility.HtmlEncode(_problem.Q).Replace("\n", "<br>"), HtmlCompat.FromHtmlModeLegacy);
            }

            //Option text
            for (int i = 0; i < options.Length; i++)
            {
                // Null or empty options hide their whole row, so a question with four options
                // shows rows A to D only.
                if (!string.IsNullOrEmpty(options[i]))
                {
                    if (_problem.OptionHasImage(choiceLetters[i]))
                    {
                        btnOptions[i].TextFormatted = GetSpannableText(options[i], _problem.GetTagImage(choiceLetters[i]).Image);
                    }
                    else
                    {
                        btnOptions[i].TextFormatted = HtmlCompat.FromHtml(HttpUtility.HtmlEncode(options[i]).Replace("\n", "<br>"), HtmlCompat.FromHtmlModeLegacy);
                    }

                    layoutOptions[i].Visibility = ViewStates.Visible;
                }
                else
                {
                    layoutOptions[i].Visibility = ViewStates.Gone;
                }


            }

            // Incremented only after rendering succeeds, so the item number and the current index
            // stay one apart.
            questionIndex++;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Passes permission results to Xamarin.Essentials, which was initialised with this
            // activity in OnCreate.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

    }

}

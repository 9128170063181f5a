/*
 * Shows a modal menu of six feedback kinds and reports the chosen one through the FeedBackSelected
 * event. A choice does not close the menu; the subscriber decides whether to call CloseDialog.
 * Only Cancel dismisses it from inside. FeedbackType holds the numeric codes that FeedbackDialog
 * casts to int and sends with the feedback.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace Mobile_Reviewer
    {
    public class FeedbackMenuDialog
        {
        private Context _context;

        private Dialog dialog;
        private Button btnExplanationCorrection;
        private Button btnAnswerCorrection;
        private Button btnQuestionCorrection;
        private Button btnFeatureSuggestion;
        private Button btnResourceSuggestion;
        private Button btnOthers;
        private Button btnCancel;

        public FeedbackMenuDialog(Context context)
            {
            _context = context;

            dialog = new Dialog(_context);
            // Not cancelable, so back and outside taps are ignored, and Cancel or CloseDialog are
            // the ways to close it.
            dialog.SetCancelable(false);
            dialog.SetContentView(Resource.Layout.Question_Feedback);
            dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            btnExplanationCorrection = dialog.FindViewById<Button>(Resource.Id.btn_ExplanationCorrection);
            // Each button raises the event with its own type. Thanks to the null-conditional call,
            // a click with no subscriber does nothing, and the menu stays open either way.
            btnExplanationCorrection.Click += (o, a) =>
            {
                FeedBackSelected?.Invoke(FeedbackType.ExplanationCorrection);
                };

            btnAnswerCorrection = dialog.FindViewById<Button>(Resource.Id.btn_AnswerCorrection);
            btnAnswerCorrection.Click += (o, a) =>
            {
                FeedBackSelected?.Invoke(FeedbackType.AnswerCorrection);
                };

            btnQuestionCorrection = dialog.FindViewById<Button>(Resource.Id.btn_QuestionCorrection);
            btnQuestionCorrection.Click += (o, a) =>
            {
                FeedBackSelected?.Invoke(FeedbackType.QuestionCorrection);
                };

            btnFeatureSuggestion = dialog.FindViewById<Button>(Resource.Id.btn_FeatureSuggestion);
            btnFeatureSuggestion.Click += (o, a) =>
            {
                FeedBackSelected?.Invoke(FeedbackType.FeatureSuggestion);
                };

            btnResourceSuggestion = dialog.FindViewById<Button>(Resource.Id.btn_ResourceSuggestion);
            btnResourceSuggestion.Click += (o, a) =>
            {
                FeedBackSelected?.Invoke(FeedbackType.ResourceSuggestion);
                };

            btnOthers = dialog.FindViewById<Button>(Resource.Id.btn_Others);
            btnOthers.Click += (o, a) =>
            {
                FeedBackSelected?.Invoke(FeedbackType.Others);
                };

            btnCancel = dialog.FindViewById<Button>(Resource.Id.btn_Cancel);
            btnCancel.Click += btnCancel_Click;

            dialog.Create();
            }

        private void btnCancel_Click(object sender, System.EventArgs e)
            {
            // Let's close
            dialog.Dismiss();
            }

        /// <summary>
        /// Handlers receive only the chosen type, not the dialog or the clicked button.
        /// </summary>
        public delegate void FeedBackSelectedDelegate(FeedbackType type);
        public event FeedBackSelectedDelegate FeedBackSelected;

        public void ShowDialog()
            {
            dialog.Show();
            }

        public void CloseDialog()
            {
            dialog.Dismiss();
            }
        /// <summary>
        /// FeedbackDialog sends these integer values, so renumbering a member changes what the
        /// server receives. The values step by ten, with Others at 99.
        /// </summary>
        public enum FeedbackType
            {
            ExplanationCorrection = 10,
            AnswerCorrection = 20,
            QuestionCorrection = 30,
            FeatureSuggestion = 40,
            ResourceSuggestion = 50,
            Others = 99
            }
        }
    }

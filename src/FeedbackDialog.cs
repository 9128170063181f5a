/*
 * Shows a modal feedback form tied to one question and one feedback type, checks the entered text,
 * and sends it to the server without blocking the UI thread. The constructor wires the views and
 * picks helper text from the type, and ShowDialog then displays it. Submit goes through
 * SubmitFeedback, which checks the length and starts a thread that calls the request manager.
 * SetLoadingState toggles isProcessing and swaps the buttons for a progress bar around the
 * request. Results come back through the activity's RunOnUiThread: success closes the dialog, and
 * some failures show an error text.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using Google.Android.Material.TextField;
using System.Threading;
using System;

namespace Mobile_Reviewer
    {
    public class FeedbackDialog
        {
        private Context _context;
        private Activity _activity;

        private Dialog dialog;
        private TextInputLayout inputDetails;

        private EditText txtDetails;
        private TextView txtError;
        private ProgressBar pbLoading;
        private LinearLayout layoutButtons;
        private Button btnCancel;
        private Button btnSubmit;
        private RelativeLayout progressOverlay;
        /// <summary>
        /// True from the moment a submission starts until SetLoadingState(false) runs after the
        /// reply.
        /// </summary>
        private bool isProcessing = false;

        private int _feedbackType;
        private int _questionId;

        public FeedbackDialog(Context context, FeedbackMenuDialog.FeedbackType type, int questionId)
            {
            _context = context;
            // The context is cast to Activity because RunOnUiThread is needed later, so a context
            // that is not an Activity throws InvalidCastException here.
            _activity = (Activity)_context;

            // Kept as the enum's integer value (10, 20 … 99), since that number is what
            // SubmitFeedbackTaskAsync receives.
            _feedbackType = (int)type;
            _questionId = questionId;

            progressOverlay = Helpers.ProgressOverlayHelper.GetProgressOverlay(_activity);

            dialog = new Dialog(_context);
            // Because the dialog is not cancelable, back and outside taps do nothing, and only
            // Cancel, CloseDialog or a successful submit dismiss it.
            dialog.SetCancelable(false);
            dialog.SetContentView(Resource.Layout.Feedback);
            dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            inputDetails = dialog.FindViewById<TextInputLayout>(Resource.Id.input_Details);
            txtDetails = dialog.FindViewById<EditText>(Resource.Id.txt_Details);

            txtError = dialog.FindViewById<TextView>(Resource.Id.txt_Error);
            pbLoading = dialog.FindViewById<ProgressBar>(Resource.Id.pb_Loading);
            layoutButtons = dialog.FindViewById<LinearLayout>(Resource.Id.layout_Buttons);

            btnCancel = dialog.FindViewById<Button>(Resource.Id.btn_Cancel);
            btnSubmit = dialog.FindViewById<Button>(Resource.Id.btn_Submit);
            btnCancel.Click += btnCancel_Click;

            // A type outside these six cases leaves whatever helper text the layout defines.
            switch (type)
                {
                case FeedbackMenuDialog.FeedbackType.ExplanationCorrection:
                    inputDetails.HelperText = "Please provide detailed explanation.";
                    break;

                case FeedbackMenuDialog.FeedbackType.AnswerCorrection:
                    inputDetails.HelperText = "Please provide detailed answer.";
                    break;

                case FeedbackMenuDialog.FeedbackType.QuestionCorrection:
                    inputDetails.HelperText = "Please provide question details.";
                    break;

                case FeedbackMenuDialog.FeedbackType.FeatureSuggestion:
                    inputDetails.HelperText = "Please provide any features that you want to see on this app.";
                    break;

                case FeedbackMenuDialog.FeedbackType.ResourceSuggestion:
                    inputDetails.HelperText = "Please provide links to questionnaires/resources that you want to see on this app.";
                    break;

                case FeedbackMenuDialog.FeedbackType.Others:
                    inputDetails.HelperText = "Please provide any other feedbak/concerns.";
                    break;
                }

            dialog.Create();

            btnSubmit.Click += BtnSubmit_Click;
            
            txtDetails.RequestFocus();
            }

        private void BtnSubmit_Click(object sender, EventArgs e)
            {
            // Submit feedback, once while a request runs
            if (isProcessing) return;
            SubmitFeedback();
            }

        private void btnCancel_Click(object sender, EventArgs e)
            {
            // Let's close
            dialog.Dismiss();
            }

        public void ShowDialog()
            {
            dialog.Show();
            }

        public void CloseDialog()
            {
            dialog.Dismiss();
            }

        /// <summary>
        /// The length bounds are inclusive: 10 and 2,000 characters pass, while 9 or 2,001 show the
        /// error and return before any request starts.
        /// </summary>
        private void SubmitFeedback()
            {
            // Validate details
            if ((txtDetails.Text.Length < 10) || (txtDetails.Text.Length > 2000))
                {
                txtError.Text = "Details must be at least 10 and not more than 2,000 characters long.";

                txtError.Visibility = ViewStates.Visible;

                return;
                }

            // The request runs on a new thread so the UI thread stays free, and every view change
            // after this point goes through RunOnUiThread.
            Thread task = new Thread(() =>
                {
                SubmitFeedbackThread();
                });

            // The flag is set before Start so that a quick second tap, in the gap before
            // SetLoadingState runs, is already turned away by BtnSubmit_Click.
            isProcessing = true;
            task.Start();
            }

        /// <summary>
        /// Runs on the worker thread. SetLoadingState(false) runs before the result is examined, so
        /// the form becomes usable again on every outcome, including a null result.
        /// </summary>
        private async void SubmitFeedbackThread()
            {
            // Show progress bar
            SetLoadingState(true);

            // Perform processing
            var result = await Data.RequestManager.Manager.SubmitFeedbackTaskAsync(Globals.ApplicationId, _questionId, _feedbackType, txtDetails.Text);

            // Remove progress bar
            SetLoadingState(false);

            // Handle result
            if (result == null)
                {
                _activity.RunOnUiThread(() =>
                {
                // Show error message
                txtError.Text = "Failed to connect to server. Please check your internet connection.";

                txtError.Visibility = ViewStates.Visible;
                });
                }
            else if (result.Code == System.Net.HttpStatusCode.OK)
                {
                // A 200 status counts as success: a long toast thanks the user and the dialog is
                // dismissed.
                _activity.RunOnUiThread(() =>
                {
                Toast.MakeText(_context, "Thank you for sending your feedback.", ToastLength.Long).Show();

                dialog.Dismiss();
                });
                }
            else if (result.Code == System.Net.HttpStatusCode.ServiceUnavailable)
                {
                // A 503 gets its own message. Any other non-null status matches no branch, leaving
                // the form open with its buttons back and no error text.
                _activity.RunOnUiThread(() =>
                {
                // Show error message
                txtError.Text = "Submission of feedback is temporarily unavailable. Please try again later.";

                txtError.Visibility = ViewStates.Visible;
                });
                }
            }

        private void SetLoadingState(bool isLoading)
            {
            // The flag is set outside the posted lambda, so it changes at once on the calling
            // thread rather than when the UI queue runs.
            isProcessing = isLoading;

            _activity.RunOnUiThread(() =>
            {
            // An earlier error is hidden only when loading starts. When loading ends the error is
            // left alone, so a message posted after the request stays visible.
            if (isLoading)
                {
                txtError.Visibility = ViewStates.Gone;
                }

            inputDetails.Enabled = !isLoading;

            // The buttons and the progress bar are always shown as opposites, so neither Submit
            // nor Cancel can be tapped while a request runs.
            layoutButtons.Visibility = !isLoading ? ViewStates.Visible : ViewStates.Gone;
            pbLoading.Visibility = isLoading ? ViewStates.Visible : ViewStates.Gone;
            });
            }
        }
    }

/*
 * Shows a modal message with an image, a title, text and one button whose caption defaults to OK.
 * The constructor fills every view and ShowDialog displays it. Since the dialog is not cancelable,
 * tapping the button is the only way it closes; the tap raises DialogClosed first and then
 * dismisses.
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
    public class MessageDialog
        {
        public delegate void DialogClosedDelegate();
        public event DialogClosedDelegate DialogClosed;
        private Context _context;
        private Dialog dialog;

        private ImageView imgPicture;
        private TextView txtTitle;
        private TextView txtMessage;
        private Button btnOk;

        /// <summary>
        /// drawableResource is a drawable resource id handed straight to SetImageResource, and
        /// buttonCaption replaces the button text.
        /// </summary>
        public MessageDialog(Context context, string title, string message, int drawableResource, string buttonCaption = "OK")
            {
            _context = context;

            dialog = new Dialog(_context);
            dialog.SetCancelable(false);
            dialog.SetContentView(Resource.Layout.Message);
            dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            imgPicture = dialog.FindViewById<ImageView>(Resource.Id.img_Picture);
            txtTitle = dialog.FindViewById<TextView>(Resource.Id.txt_Title);
            txtMessage = dialog.FindViewById<TextView>(Resource.Id.txt_Message);
            btnOk = dialog.FindViewById<Button>(Resource.Id.btn_OK);

            imgPicture.SetImageResource(drawableResource);
            txtTitle.Text = title;
            txtMessage.Text = message;
            btnOk.Text = buttonCaption;
            btnOk.Click += BtnOk_Click;

            dialog.Create();
            }

        /// <summary>
        /// The event fires before Dismiss, so handlers run while the dialog is still on screen.
        /// With no subscriber, only the dismiss happens.
        /// </summary>
        private void BtnOk_Click(object sender, System.EventArgs e)
            {
            // Trigger event
            DialogClosed?.Invoke();

            // Dismiss
            dialog.Dismiss();
            }

        public void ShowDialog()
            {
            dialog.Show();
            }
        }
    }

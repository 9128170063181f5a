// Stand-in for the AndroidX and Google Material bindings: AppCompatActivity with its action bar,
// AlertDialog, Toolbar, ContextCompat, SwipeRefreshLayout, Slider and TextInputLayout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using StandIn;

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }

        public string Title { get; set; }

        internal override IEnumerable<string> Shows()
        {
            if (Title != null) yield return Title;
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class ActionBar : Java.Lang.Object
    {
        private readonly AndroidX.AppCompat.Widget.Toolbar toolbar;
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { this.toolbar = toolbar; }

        public string Title { get => toolbar.Title; set => toolbar.Title = value; }
        internal bool HomeAsUp { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { HomeAsUp = showHomeAsUp; }

        /// <summary>
        /// The argument is ignored here, unlike AppCompat, where it turns the home button on or
        /// off; the device's home command reaches OnOptionsItemSelected either way.
        /// </summary>
        public void SetHomeButtonEnabled(bool enabled) { }
    }

    public class AppCompatActivity : Android.App.Activity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { SupportActionBar = new ActionBar(toolbar); }

        internal override string TitleText => SupportActionBar?.Title ?? base.TitleText;
    }

    public class AlertDialog : Android.App.Dialog
    {
        private AlertDialog(Context context) : base(context) { }

        public class Builder
        {
            private readonly Context context;
            private string title, message;
            private int icon;
            private bool cancelable = true;
            private readonly List<(int Id, string Text, EventHandler<DialogClickEventArgs> Handler)> buttons =
                new List<(int, string, EventHandler<DialogClickEventArgs>)>();

            public Builder(Context context) { this.context = context; }

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetIcon(int iconId) { icon = iconId; return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add((Android.Resource.Id.Button2, text, handler));
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add((Android.Resource.Id.Button1, text, handler));
                return this;
            }

            /// <summary>A dialog with the icon, title, message and buttons; a button runs its handler and
            /// dismisses the dialog.</summary>
            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                dialog.SetCancelable(cancelable);
                var layout = new LinearLayout(context) { Orientation = Orientation.Vertical };
                if (icon != 0)
                {
                    var image = new ImageView(context) { Id = Android.Resource.Id.Icon };
                    image.SetImageResource(icon);
                    layout.AddView(image);
                }
                if (title != null) layout.AddView(new TextView(context) { Id = Android.Resource.Id.Title, Text = title });
                if (message != null) layout.AddView(new TextView(context) { Id = Android.Resource.Id.Message, Text = message });
                foreach (var (id, text, handler) in buttons.OrderByDescending(b => b.Id))
                {
                    var button = new Button(context) { Id = id, Text = text };
                    button.Click += (s, e) =>
                    {
                        handler?.Invoke(dialog, new DialogClickEventArgs(id == Android.Resource.Id.Button1 ? -1 : -2));
                        dialog.Dismiss();
                    };
                    layout.AddView(button);
                }
                dialog.SetContentView(layout);
                return dialog;
            }
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>The colour of Resources/values/colors.xml, as ARGB.</summary>
        public static int GetColor(Context context, int id) => Res.Color(id);
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }

        public bool Refreshing { get; set; }
        internal int[] Colors { get; private set; }

        public event EventHandler Refresh;

        public void SetColorSchemeColors(params int[] colors) { Colors = colors; }

        /// <summary>The swipe: only while enabled, it shows the spinner and raises Refresh.</summary>
        internal void Pull()
        {
            if (!Enabled || Refreshing) return;
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        internal override IEnumerable<string> Shows()
        {
            if (Refreshing) yield return "[refreshing]";
            if (!Enabled) yield return "(pull disabled)";
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>Only here so that the namespace exists; src/ calls nothing in it.</summary>
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context) { }
    }
}

namespace Google.Android.Material.Slider
{
    public class Slider : View
    {
        public Slider(Context context) : base(context) { }

        public float ValueFrom { get; set; }
        public float ValueTo { get; set; } = 1;
        public float StepSize { get; set; }
        public float Value { get; set; }

        /// <summary>Where a touch at the given value leaves the thumb: within range, on a step.</summary>
        internal float Snap(float value)
        {
            value = Math.Clamp(value, ValueFrom, ValueTo);
            return StepSize > 0 ? ValueFrom + (float)Math.Round((value - ValueFrom) / StepSize) * StepSize : value;
        }

        internal override IEnumerable<string> Shows()
        {
            yield return $"{Value} ({ValueFrom}–{ValueTo})";
        }
    }
}

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }

        public string HelperText { get; set; }

        internal override void Inflate(Func<string, string> attribute)
        {
            base.Inflate(attribute);
            HelperText = attribute("helperText");
        }

        internal override IEnumerable<string> Shows()
        {
            if (HelperText != null) yield return HelperText;
            if (!Enabled) yield return "(disabled)";
        }
    }
}

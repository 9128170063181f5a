// Stand-in for Android.Widget: text, buttons, images, layouts, scroll and list views with their
// adapters and events, progress bars and toasts.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;
using StandIn;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum ToastLength { Short = 0, Long = 1 }

    public enum LayoutRules { CenterInParent = 13 }

    public class TextView : View
    {
        private ICharSequence text = new PlainText("");

        public TextView(Context context) : base(context) { }

        public string Text
        {
            get => text.ToString();
            set => text = new PlainText(value);
        }

        public ICharSequence TextFormatted
        {
            get => text;
            set => text = value ?? new PlainText("");
        }

        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; }
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        internal Color? TextColor { get; private set; }
        internal TypefaceStyle Style { get; private set; }

        public void SetTextColor(Color color) { TextColor = color; }

        /// <summary>
        /// Only the style is kept in this stub and the Typeface argument is ignored, whereas
        /// Android switches the view to that typeface.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) { Style = style; }

        internal override void Inflate(Func<string, string> attribute)
        {
            base.Inflate(attribute);
            Text = attribute("text") ?? "";
            Hint = attribute("hint");
        }

        internal override IEnumerable<string> Shows()
        {
            var shown = text is SpannableString s ? s.Render() : text.ToString();
            if (shown.Length > 0) yield return shown;
            else if (Hint != null) yield return $"({Hint})";
            foreach (var part in base.Shows()) yield return part;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        private string image;

        public ImageView(Context context) : base(context) { }

        public void SetImageBitmap(Bitmap bm) { image = bm?.ToString(); }

        /// <summary>
        /// Only a BitmapDrawable yields an image in this stub, and any other drawable clears it,
        /// whereas Android shows any drawable.
        /// </summary>
        public void SetImageDrawable(Drawable drawable) { image = (drawable as BitmapDrawable)?.Bitmap?.ToString(); }

        public void SetImageResource(int resId) { image = Res.DrawableName(resId); }

        internal override void Inflate(Func<string, string> attribute)
        {
            base.Inflate(attribute);
            var src = attribute("src");
            if (src != null && src.StartsWith("@drawable/")) SetImageResource(Res.DrawableId(src.Substring(10)));
        }

        internal override IEnumerable<string> Shows()
        {
            if (image != null) yield return image;
            foreach (var part in base.Shows()) yield return part;
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public Orientation Orientation { get; set; }

        internal override void Inflate(Func<string, string> attribute)
        {
            base.Inflate(attribute);
            if (attribute("orientation") == "vertical") Orientation = Orientation.Vertical;
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public float Weight { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            private readonly List<LayoutRules> rules = new List<LayoutRules>();
            public LayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// Rules are only collected here and never position anything, unlike Android, where
            /// RelativeLayout lays out its children by them.
            /// </summary>
            public void AddRule(LayoutRules verb) => rules.Add(verb);
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }

        public int ScrollY { get; private set; }

        /// <summary>
        /// This stub ignores x and stores y unclamped, whereas Android's ScrollView clamps the
        /// scroll to the bounds of its content.
        /// </summary>
        public void ScrollTo(int x, int y) { ScrollY = y; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        /// <summary>
        /// The attribute set and style are ignored here, while Android applies them, for instance
        /// to make a horizontal bar.
        /// </summary>
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }

        public bool Indeterminate { get; set; } = true;
        public int Max { get; set; } = 100;

        internal override IEnumerable<string> Shows()
        {
            yield return "[loading]";
        }
    }

    public interface IListAdapter
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal void PerformItemClick(View view, int position, long id) =>
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent; View = view; Position = position; Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class AbsListView : AdapterView
    {
        public AbsListView(Context context) : base(context) { }

        public event EventHandler<ScrollEventArgs> Scroll;

        internal void PerformScroll(int first, int visible, int total) =>
            Scroll?.Invoke(this, new ScrollEventArgs(this, first, visible, total));

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount;
            }

            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }
    }

    public class ListView : AbsListView
    {
        private readonly List<View> rows = new List<View>();

        public ListView(Context context) : base(context) { }

        public IListAdapter Adapter { get; set; }

        /// <summary>Builds each row with the adapter, handing back the row view it made before.</summary>
        internal IReadOnlyList<View> Rows()
        {
            int count = Adapter?.Count ?? 0;
            for (int i = 0; i < count; i++)
            {
                var old = i < rows.Count ? rows[i] : null;
                var row = Adapter.GetView(i, old, this);
                if (i < rows.Count) rows[i] = row; else rows.Add(row);
            }
            rows.RemoveRange(count, rows.Count - count);
            return rows;
        }
    }

    public class Toast : Java.Lang.Object
    {
        private readonly string text;
        private Toast(string text) { this.text = text; }

        /// <summary>
        /// Context and duration are ignored, and Show only prints the text, whereas Android puts
        /// the toast on screen for the chosen length.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Device.Print("toast: " + text);
    }
}

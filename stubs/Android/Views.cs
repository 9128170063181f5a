// Stand-in for Android.Views: views that keep their state and raise their events, view groups,
// layout params, windows, menus and the inflaters that read src/Resources.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using StandIn;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { Left = 3, Right = 5, Top = 48, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1, Center = 17 }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; } = ViewStates.Visible;
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public ViewGroup Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; private set; } = new Drawable();
        /// <summary>
        /// Always 0 here, as the stub does no layout; on Android, Bottom is the view's bottom edge
        /// relative to its parent once it has been laid out.
        /// </summary>
        public int Bottom => 0;
        internal string BackgroundName { get; private set; }
        internal bool Focused { get; private set; }

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        public View RootView => Parent == null ? this : Parent.RootView;

        public void SetBackgroundResource(int resid)
        {
            BackgroundName = Res.DrawableName(resid);
            // Only the drawable's name is kept and the background becomes a blank Drawable, where
            // Android loads the resource itself as the background.
            Background = new Drawable();
        }

        /// <summary>Runs the action on the UI thread after what it is doing now.</summary>
        public bool Post(Action action) { Device.Post(action); return true; }

        /// <summary>
        /// Always succeeds here; Android's RequestFocus returns false and leaves focus alone when
        /// the view is not focusable or not visible.
        /// </summary>
        public bool RequestFocus() { Focused = true; return true; }

        public T FindViewById<T>(int id) where T : View => (T)Find(v => v.Id == id);

        internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;

        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

        /// <summary>Visible here and in every parent.</summary>
        internal bool Shown => Visibility == ViewStates.Visible && (Parent == null || Parent.Shown);

        internal bool PerformClick()
        {
            if (!Enabled || Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        /// <summary>Raises Touch; true when a handler took the event.</summary>
        internal bool DispatchTouch()
        {
            if (Touch == null) return false;
            var e = new TouchEventArgs(true);
            Touch(this, e);
            return e.Handled;
        }

        /// <summary>Reads the layout attributes this view knows.</summary>
        internal virtual void Inflate(Func<string, string> attribute)
        {
            var id = attribute("id");
            if (id != null) Id = Res.IdFromName(id.Substring(id.IndexOf('/') + 1));
            switch (attribute("visibility"))
            {
                case "gone": Visibility = ViewStates.Gone; break;
                case "invisible": Visibility = ViewStates.Invisible; break;
            }
            var background = attribute("background");
            if (background != null && background.StartsWith("@drawable/"))
                SetBackgroundResource(Res.DrawableId(background.Substring(10)));
        }

        /// <summary>What the screen shows of this view, besides its children.</summary>
        internal virtual IEnumerable<string> Shows()
        {
            if (BackgroundName != null) yield return BackgroundName;
            if (Background.Tint != null) yield return Background.Tint.ToString();
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child) => AddView(child, children.Count);

        public void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child, children.Count);
        }

        public void AddView(View child, int index)
        {
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            children.Insert(index < 0 ? children.Count : index, child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (view != null && children.Remove(view)) view.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in children) child.Parent = null;
            children.Clear();
        }

        internal override IEnumerable<View> Children => children.ToList();

        internal override View Find(Func<View, bool> match) =>
            base.Find(match) ?? children.Select(c => c.Find(match)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin, TopMargin, RightMargin, BottomMargin;

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
            }
        }
    }

    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
            var decor = new Android.Widget.FrameLayout(context);
            Content = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
            decor.AddView(Content);
            DecorView = decor;
        }

        public View DecorView { get; }
        internal Android.Widget.FrameLayout Content { get; }
        internal Drawable Background { get; private set; }

        public void SetBackgroundDrawable(Drawable drawable) { Background = drawable; }

        internal void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string TitleText { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        int Size();
        IMenuItem GetItem(int index);
    }

    internal sealed class MenuItem : IMenuItem
    {
        public MenuItem(int itemId, string title) { ItemId = itemId; TitleText = title; }
        public int ItemId { get; }
        public string TitleText { get; }
    }

    internal sealed class Menu : IMenu
    {
        private readonly List<IMenuItem> items = new List<IMenuItem>();

        /// <summary>
        /// groupId and order are ignored, and items stay in the order of the calls, where Android
        /// sorts a menu's items by their order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(itemId, title);
            items.Add(item);
            return item;
        }

        public int Size() => items.Count;
        public IMenuItem GetItem(int index) => items[index];
    }

    public class MenuInflater : Java.Lang.Object
    {
        /// <summary>Adds the items of Resources/menu/&lt;name&gt;.xml.</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            foreach (var item in Res.Xml("Menu", menuRes).Root.Elements("item"))
            {
                var id = (string)item.Attribute(Res.AndroidNs + "id");
                menu.Add(0, Res.IdFromName(id.Substring(id.IndexOf('/') + 1)), menu.Size(),
                    Res.Value((string)item.Attribute(Res.AndroidNs + "title")));
            }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context context;
        internal LayoutInflater(Context context) { this.context = context; }

        /// <summary>Builds the views of Resources/layout/&lt;name&gt;.xml, added to root when one is given.</summary>
        public View Inflate(int resource, ViewGroup root)
        {
            var view = Build(Res.Xml("Layout", resource).Root);
            root?.AddView(view);
            // Returns the inflated view even when root is given; Android's two-argument Inflate
            // attaches the view to a non-null root and returns root instead.
            return view;
        }

        private View Build(XElement element)
        {
            var view = (View)Activator.CreateInstance(Res.ViewType(element.Name.LocalName), context);
            view.Inflate(name =>
            {
                var attribute = element.Attribute(Res.AndroidNs + name) ?? element.Attribute(Res.AppNs + name);
                return attribute == null ? null : Res.Value(attribute.Value);
            });
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(child));
            return view;
        }
    }
}

// Stand-in for Android.App, Android.Content and Android.Content.Res: contexts, intents, activities
// on the device's stack, dialogs, resources and assets.
using System;
using System.IO;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public Res.Resources Resources { get; } = new Res.Resources();
        public Res.AssetManager Assets { get; } = new Res.AssetManager();
        public string PackageName => Manifest.Package;

        public virtual void StartActivity(Intent intent) => Device.StartActivity(intent);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(Context packageContext, Type type) { Component = type; }

        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        internal Type Component { get; }

        public override string ToString() => Component != null ? $"Intent {{ cmp={Component.Name} }}" : $"Intent {{ act={Action} dat={Data} }}";
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public string GetString(int id) => StandIn.Res.String(id);

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        /// <summary>Opens a file of Assets/.</summary>
        public AssetFileDescriptor OpenFd(string fileName)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Assets", fileName);
            if (!File.Exists(path)) throw new Java.IO.FileNotFoundException(fileName);
            return new AssetFileDescriptor(new Java.IO.FileDescriptor(path), new FileInfo(path).Length);
        }
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(Java.IO.FileDescriptor fd, long length) { FileDescriptor = fd; Length = length; }
        public Java.IO.FileDescriptor FileDescriptor { get; }
        public long StartOffset => 0;
        public long Length { get; }
        /// <summary>
        /// Does nothing here; on Android, Close closes the underlying file descriptor.
        /// </summary>
        public void Close() { }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : System.Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
    }

    public class Application : Android.Content.Context
    {
        public static Android.Content.Context Context { get; } = new Application();
    }

    public class Activity : Android.Content.Context
    {
        public Activity()
        {
            Window = new Window(this);
            LayoutInflater = new LayoutInflater(this);
        }

        public Window Window { get; }
        public LayoutInflater LayoutInflater { get; }
        public MenuInflater MenuInflater { get; } = new MenuInflater();
        internal IMenu Menu { get; } = new Menu();

        /// <summary>The toolbar title, else the label of the [Activity] attribute.</summary>
        internal virtual string TitleText
        {
            get
            {
                var label = ((ActivityAttribute)System.Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute)))?.Label;
                return label == null ? GetType().Name : Res.Value(label);
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnResume() { }

        protected virtual void OnDestroy() { }

        public bool IsDestroyed { get; private set; }

        internal void PerformDestroy()
        {
            IsDestroyed = true;
            OnDestroy();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }

        /// <summary>
        /// Saved state is always null here and no OnStart is called, unlike Android, which calls
        /// OnStart between OnCreate and OnResume and passes a saved Bundle when it recreates an
        /// activity.
        /// </summary>
        internal void PerformCreate()
        {
            OnCreate(null);
            OnCreateOptionsMenu(Menu);
            OnResume();
        }

        public void SetContentView(int layoutResID) => Window.SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public void RunOnUiThread(Action action) => Device.RunOnUi(action);

        public void Finish() => Device.RunOnUi(() => Device.Finish(this, false));

        public void FinishAffinity() => Device.RunOnUi(() => Device.Finish(this, true));
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Android.Content.Context context)
        {
            Context = context;
            Window = new Window(context);
        }

        public Android.Content.Context Context { get; }
        public Window Window { get; }
        internal bool Cancelable { get; private set; } = true;

        public void SetCancelable(bool flag) { Cancelable = flag; }

        public void SetContentView(int layoutResID) =>
            Window.SetContentView(new LayoutInflater(Context).Inflate(layoutResID, null));

        public void SetContentView(View view) => Window.SetContentView(view);

        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        /// <summary>
        /// An empty body here; Android's Dialog.Create builds the dialog and runs its OnCreate
        /// before it shows.
        /// </summary>
        public void Create() { }

        public void Show() => Device.RunOnUi(() => Device.ShowDialog(this));

        public void Dismiss() => Device.RunOnUi(() => Device.Dismiss(this));
    }
}

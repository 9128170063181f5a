// The stand-in device: one UI thread with a queue, the activity stack, dialogs above it, the typed
// commands of a user and the printed screen. It plays the part of Android and its launcher.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static class Device
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static readonly Thread ui;
        private static readonly List<Activity> stack = new List<Activity>();
        private static readonly List<Dialog> dialogs = new List<Dialog>();
        private static bool exitWhenEnded;

        static Device()
        {
            ui = new Thread(Loop) { IsBackground = true, Name = "main" };
            ui.Start();
        }

        /// <summary>Where the device prints: the screen, toasts, sounds, ads, opened pages.</summary>
        public static TextWriter Out { get; set; } = Console.Out;

        /// <summary>True once the app has ended: its last activity closed, or it crashed.</summary>
        public static bool Ended { get; private set; }

        /// <summary>The exception that crashed the app, if one did.</summary>
        public static Exception Crash { get; private set; }

        public static void Print(string line)
        {
            var writer = Out;
            lock (writer) writer.WriteLine(line);
        }

        private static void Loop()
        {
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e) { CrashWith(e); }
            }
        }

        internal static bool OnUiThread => Thread.CurrentThread == ui;

        internal static void Post(Action action) => queue.Add(action);

        /// <summary>Runs at once on the UI thread, else queues the action for it.</summary>
        internal static void RunOnUi(Action action)
        {
            if (OnUiThread) action();
            else queue.Add(action);
        }

        /// <summary>Runs on the UI thread and waits for it; an exception comes back to the caller.</summary>
        private static T Invoke<T>(Func<T> work)
        {
            if (OnUiThread) return work();
            T result = default;
            ExceptionDispatchInfo error = null;
            using var done = new ManualResetEventSlim();
            queue.Add(() =>
            {
                try { result = work(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                finally { done.Set(); }
            });
            done.Wait();
            error?.Throw();
            return result;
        }

        private static void CrashWith(Exception e)
        {
            Crash = e;
            Print("FATAL EXCEPTION: main\n" + e);
            stack.Clear();
            dialogs.Clear();
            End();
        }

        private static void End()
        {
            Ended = true;
            Print("app ended");
            // Ending the process along with the app, with exit code 1 after a crash, is this
            // device's own rule; Android keeps the process alive after its last activity finishes.
            if (exitWhenEnded) { Out.Flush(); Environment.Exit(Crash == null ? 0 : 1); }
        }

        /// <summary>Launches the app's activity on a clear stack, as a tap on the launcher icon does.</summary>
        public static void Start(Type activity)
        {
            Res.Use(activity.Assembly);
            Invoke(() =>
            {
                stack.ForEach(a => a.PerformDestroy());
                stack.Clear();
                dialogs.Clear();
                Ended = false;
                Crash = null;
                StartActivity(new Intent(Application.Context, activity));
                return 0;
            });
        }

        /// <summary>Launches the activity, then runs each line of the input as a command until the
        /// input or the app ends; the process ends with the app.</summary>
        public static void Run(Type activity, TextReader input)
        {
            exitWhenEnded = true;
            Start(activity);
            string line;
            while (!Ended && (line = input.ReadLine()) != null) Command(line);
        }

        internal static void StartActivity(Intent intent)
        {
            if (intent.Action == Intent.ActionView)
            {
                var scheme = intent.Data?.Scheme;
                // Only http and https links resolve here; on Android a link with any scheme opens
                // when an installed app handles it, and the exception comes only when none does.
                if (scheme != "http" && scheme != "https")
                    throw new ActivityNotFoundException("No Activity found to handle " + intent);
                Print("open: " + intent.Data);
                return;
            }
            RunOnUi(() =>
            {
                if (Ended) return;
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                stack.Add(activity);
                activity.PerformCreate();
            });
        }

        /// <summary>Takes the activity off the stack, with those below it when affinity is set.</summary>
        internal static void Finish(Activity activity, bool affinity)
        {
            int index = stack.IndexOf(activity);
            if (index < 0) return;
            int start = affinity ? 0 : index, count = affinity ? index + 1 : 1;
            var finished = stack.GetRange(start, count);
            stack.RemoveRange(start, count);
            finished.ForEach(a => a.PerformDestroy());
            dialogs.RemoveAll(d => !stack.Contains(d.Context as Activity));
            if (stack.Count == 0) End();
        }

        internal static void ShowDialog(Dialog dialog)
        {
            dialogs.Remove(dialog);
            dialogs.Add(dialog);
        }

        internal static void Dismiss(Dialog dialog) => dialogs.Remove(dialog);

        private static Activity Top => stack.LastOrDefault();

        /// <summary>The dialog above the top activity, if one shows.</summary>
        private static Dialog TopDialog => dialogs.LastOrDefault(d => d.Context == Top);

        private sealed class CommandError : Exception
        {
            public CommandError(string message) : base(message) { }
        }

        /// <summary>Runs one command of a user. A bad command prints an error and the device goes on.</summary>
        public static void Command(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            try
            {
                if (words[0] == "wait")
                {
                    Thread.Sleep(int.Parse(Arg(words, 1)));
                    return;
                }
                if (words[0] == "screen")
                {
                    Out.Write(Screen());
                    return;
                }
                Invoke(() => { Act(words); return 0; });
            }
            catch (CommandError e) { Print("error: " + e.Message); }
            catch (FormatException) { Print("error: not a number: " + line); }
            catch (Exception e) { CrashWith(e); }
        }

        private static string Arg(string[] words, int index) =>
            index < words.Length ? words[index] : throw new CommandError($"{words[0]}: missing argument");

        private static void Act(string[] words)
        {
            if (Ended || Top == null) throw new CommandError("the app is not running");
            var dialog = TopDialog;
            switch (words[0])
            {
                case "tap":
                    var target = Arg(words, 1) + (words.Length > 2 ? " " + words[2] : "");
                    (FindShown(v => Res.Name("Id", v.Id) == target) ?? FindShown(v => v is TextView t && t.Text == target)
                        ?? throw new CommandError("nothing to tap named " + target)).PerformClick();
                    break;
                case "type":
                    var edit = View<EditText>(Arg(words, 1));
                    edit.Text = words.Length > 2 ? words[2] : "";
                    break;
                case "item":
                    var list = View<ListView>(Arg(words, 1));
                    int position = int.Parse(Arg(words, 2));
                    var rows = list.Rows();
                    if (position < 0 || position >= rows.Count) throw new CommandError($"{words[1]} has no row {position}");
                    list.PerformItemClick(rows[position], position, list.Adapter.GetItemId(position));
                    break;
                case "slide":
                    var slider = View<Google.Android.Material.Slider.Slider>(Arg(words, 1));
                    float value = float.Parse(Arg(words, 2), System.Globalization.CultureInfo.InvariantCulture);
                    // A touch goes down, then up; the slider moves unless a listener handled the event.
                    for (int phase = 0; phase < 2; phase++)
                        if (!slider.DispatchTouch()) slider.Value = slider.Snap(value);
                    break;
                case "scroll":
                    var scrolled = View<ListView>(Arg(words, 1));
                    int first = int.Parse(Arg(words, 2)), count = scrolled.Rows().Count;
                    if (first < 0 || (first >= count && count > 0)) throw new CommandError($"{words[1]} has no row {first}");
                    scrolled.PerformScroll(first, count - first, count);
                    break;
                case "pull":
                    View<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>(Arg(words, 1)).Pull();
                    break;
                case "back":
                    if (dialog == null) Top.OnBackPressed();
                    else if (dialog.Cancelable) dialog.Dismiss();
                    break;
                case "home":
                    if (dialog == null) Top.OnOptionsItemSelected(new MenuItem(Android.Resource.Id.Home, "home"));
                    break;
                case "menu":
                    if (dialog != null) throw new CommandError("a dialog is open");
                    var name = Arg(words, 1);
                    var menu = Top.Menu;
                    var item = Enumerable.Range(0, menu.Size()).Select(menu.GetItem)
                        .FirstOrDefault(i => Res.Name("Id", i.ItemId) == name) ?? throw new CommandError("no menu item " + name);
                    Top.OnOptionsItemSelected(item);
                    break;
                default:
                    throw new CommandError("unknown command " + words[0]);
            }
        }

        /// <summary>The root of the top window: the dialog above the activity, else the activity.</summary>
        private static View TopRoot => ((View)TopDialog?.Window.DecorView) ?? Top.Window.DecorView;

        private static View FindShown(Func<View, bool> match) => TopRoot.Find(v => match(v) && v.Shown);

        private static T View<T>(string name) where T : View =>
            FindShown(v => Res.Name("Id", v.Id) == name) as T ?? throw new CommandError($"no {typeof(T).Name} named {name} on the screen");

        /// <summary>The top window as text: a line per visible view, its id name and what it shows.</summary>
        public static string Screen()
        {
            return Invoke(() =>
            {
                var sb = new StringBuilder();
                if (Ended || Top == null) return "(no app running)\n";
                var dialog = TopDialog;
                if (dialog != null)
                {
                    sb.AppendLine($"== dialog over {Top.GetType().Name}");
                    Describe(dialog.Window.Content, -1, sb);
                    return sb.ToString();
                }
                sb.AppendLine($"== {Top.GetType().Name}: {Top.TitleText}");
                var items = Enumerable.Range(0, Top.Menu.Size()).Select(Top.Menu.GetItem).ToList();
                if (items.Count > 0)
                    sb.AppendLine("menu: " + string.Join(", ", items.Select(i => $"{Res.Name("Id", i.ItemId)} ({i.TitleText})")));
                Describe(Top.Window.Content, -1, sb);
                return sb.ToString();
            });
        }

        private static void Describe(View view, int depth, StringBuilder sb)
        {
            if (view.Visibility != ViewStates.Visible) return;
            if (depth >= 0)
            {
                var name = view.Id != 0 ? Res.Name("Id", view.Id) : null;
                var shows = string.Join("  ", view.Shows());
                if (name != null || shows.Length > 0)
                {
                    var indent = new string(' ', depth * 2);
                    sb.Append(indent).Append(name ?? view.GetType().Name);
                    if (shows.Length > 0) sb.Append(": ").Append(shows.Replace("\n", "\n" + indent + "  "));
                    sb.AppendLine();
                    depth++;
                }
            }
            else depth = 0;
            foreach (var child in view.Children) Describe(child, depth, sb);
            if (view is ListView list)
            {
                var rows = list.Rows();
                for (int i = 0; i < rows.Count; i++)
                {
                    sb.Append(new string(' ', depth * 2)).AppendLine($"[{i}]");
                    Describe(rows[i], depth + 1, sb);
                }
            }
        }
    }
}

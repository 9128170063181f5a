// Stand-in for Android.Text (spannable text with real spans), Android.Text.Style.ImageSpan,
// AndroidX.Core.Text.HtmlCompat and Nancy.Helpers.HttpUtility (handed on to WebUtility).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.Lang;

namespace Android.Text
{
    public interface ISpanned : ICharSequence { }

    public interface ISpannable : ISpanned { }

    public enum SpanTypes { ExclusiveExclusive = 33, ExclusiveInclusive = 34, InclusiveExclusive = 17, InclusiveInclusive = 18 }

    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private sealed class Span
        {
            public Java.Lang.Object What;
            public int Start, End;
        }

        private readonly string text;
        private readonly List<Span> spans = new List<Span>();

        public SpannableString(string source) { text = source ?? ""; }

        /// <summary>Spans of the given class that meet [start, end]; a non-empty span that only
        /// touches a non-empty range at one end is left out, as on Android.</summary>
        public Java.Lang.Object[] GetSpans(int start, int end, Class type)
        {
            return spans.Where(s => type.Type.IsInstanceOfType(s.What)
                                    && s.Start <= end && s.End >= start
                                    && !(s.Start != s.End && start != end && (s.Start == end || s.End == start)))
                        .Select(s => s.What).ToArray();
        }

        public int GetSpanStart(Java.Lang.Object tag) => spans.FirstOrDefault(s => s.What == tag)?.Start ?? -1;

        public int GetSpanEnd(Java.Lang.Object tag) => spans.FirstOrDefault(s => s.What == tag)?.End ?? -1;

        public void RemoveSpan(Java.Lang.Object what) => spans.RemoveAll(s => s.What == what);

        /// <summary>Setting a span that is already attached moves it.</summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end)
                throw new IndexOutOfBoundsException($"setSpan ({start} ... {end}) ends beyond length {text.Length}");
            RemoveSpan(what);
            spans.Add(new Span { What = what, Start = start, End = end });
        }

        public override string ToString() => text;

        /// <summary>The text as the screen shows it: each image span as [image W×H].</summary>
        internal string Render()
        {
            var sb = new StringBuilder();
            int at = 0;
            foreach (var s in spans.Where(s => s.What is Style.ImageSpan).OrderBy(s => s.Start))
            {
                if (s.Start < at) continue;
                var bounds = ((Style.ImageSpan)s.What).Drawable.Bounds;
                sb.Append(text, at, s.Start - at).Append($"[image {bounds.Width()}×{bounds.Height()}]");
                at = s.End;
            }
            return sb.Append(text.Substring(at)).ToString();
        }
    }

    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException(string message) : base(message) { }
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod { }
}

namespace Android.Text.Style
{
    public class ImageSpan : Java.Lang.Object
    {
        /// <summary>The drawable takes its intrinsic size, and its first bounds, from the bitmap.</summary>
        public ImageSpan(Context context, Bitmap bitmap)
        {
            Drawable = new BitmapDrawable(bitmap);
            Drawable.SetBounds(0, 0, Drawable.IntrinsicWidth, Drawable.IntrinsicHeight);
        }

        public Drawable Drawable { get; }
    }
}

namespace AndroidX.Core.Text
{
    public static class HtmlCompat
    {
        public const int FromHtmlModeLegacy = 0;

        /// <summary>White space folds to one space, &lt;br&gt; becomes a line break, other tags drop and
        /// entities decode.</summary>
        public static Android.Text.ISpanned FromHtml(string source, int flags)
        {
            var text = Regex.Replace(source ?? "", @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return new Android.Text.SpannableString(WebUtility.HtmlDecode(text));
        }
    }
}

namespace Nancy.Helpers
{
    public static class HttpUtility
    {
        public static string HtmlEncode(string s) => WebUtility.HtmlEncode(s);
    }
}

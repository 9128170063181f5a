// Stand-in for small parts of Mono.Android: Android.Runtime attributes, the framework resource ids
// (Android.Resource), Bundle, Permission, Log, Base64, Uri and the Android.Provider namespace.
using System;

namespace Android.Runtime
{
    /// <summary>Names the app's Resource class; the stand-in device finds resource names through it.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : System.Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : System.Attribute { }

    public static class ResourceIdManager
    {
        /// <summary>Ids are the constants compiled into the app; there is nothing to update.</summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android
{
    /// <summary>Framework resource ids (android.R).</summary>
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
            public const int Icon = 16908294;
            public const int Message = 16908299;
            public const int Title = 16908310;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
        }

        public sealed class Attribute
        {
            public const int ProgressBarStyleLarge = 16842874;
        }

        public sealed class Drawable
        {
            public const int ScreenBackgroundDarkTransparent = 17301674;
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Provider
{
    /// <summary>Only here so that the namespace exists; src/ calls nothing in it.</summary>
    public static class Settings { }
}

namespace Android.Util
{
    public interface IAttributeSet { }

    public static class Log
    {
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);

        private static int Write(string level, string tag, string msg)
        {
            var line = $"{level}/{tag}: {msg}";
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }

    [Flags]
    public enum Base64Flags { Default = 0, NoPadding = 1, NoWrap = 2 }

    public static class Base64
    {
        public static byte[] Decode(string str, Base64Flags flags) => Convert.FromBase64String(str);
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string text;
        private Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public string Scheme => text.Contains(':') ? text.Substring(0, text.IndexOf(':')) : null;
        public override string ToString() => text;
    }
}

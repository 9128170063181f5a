// Part of the stand-in device: finds the app's resources. Names come from the app's Resource class
// (named by its ResourceDesigner attribute), files from Resources/, Assets/ and
// Properties/AndroidManifest.xml beside the program, as the app's build copies them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using NotFound = Android.Content.Res.Resources.NotFoundException;

namespace StandIn
{
    internal static class Res
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        internal static readonly XNamespace AppNs = "http://schemas.android.com/apk/res-auto";

        private static Type designer;

        /// <summary>The app's Resource class, found through the ResourceDesigner attribute.</summary>
        private static Type Designer => designer ??= AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => (Assembly: a, Attribute: a.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>()))
            .Where(x => x.Attribute != null && x.Attribute.IsApplication)
            .Select(x => x.Assembly.GetType(x.Attribute.FullName))
            .FirstOrDefault() ?? throw new InvalidOperationException("no assembly with [ResourceDesigner(IsApplication = true)] is loaded");

        internal static void Use(Assembly app)
        {
            var attribute = app.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
            if (attribute != null) designer = app.GetType(attribute.FullName);
        }

        private static IEnumerable<FieldInfo> Fields(Type owner, string kind) =>
            owner.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? Enumerable.Empty<FieldInfo>();

        /// <summary>The name of an id of the given kind, from the app's class, then the framework's.</summary>
        internal static string Name(string kind, int id) =>
            Fields(Designer, kind).Concat(Fields(typeof(Android.Resource), kind))
                .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;

        internal static int Id(string kind, string name)
        {
            var field = Fields(Designer, kind).FirstOrDefault(f => f.Name == name.Replace('.', '_'));
            return field == null ? throw new NotFound($"no {kind.ToLowerInvariant()} named {name}") : (int)field.GetValue(null);
        }

        internal static int IdFromName(string name) => Id("Id", name);

        internal static int DrawableId(string name) => Id("Drawable", name);

        /// <summary>A drawable's name; an app drawable must have its file in Resources/drawable.</summary>
        internal static string DrawableName(int id)
        {
            var name = Name("Drawable", id) ?? throw new NotFound($"Resource ID #0x{id:x}");
            if (Fields(Designer, "Drawable").Any(f => f.Name == name)
                && !Directory.EnumerateFiles(Dir("drawable"), name + ".*").Any())
                throw new NotFound($"Resource ID #0x{id:x} ({name}) has no file");
            return name;
        }

        private static string Dir(string folder)
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", folder);
            return Directory.Exists(dir) ? dir : throw new NotFound("no folder Resources/" + folder);
        }

        /// <summary>Resources/&lt;kind&gt;/&lt;name&gt;.xml of a layout or menu id.</summary>
        internal static XDocument Xml(string kind, int id)
        {
            var name = Name(kind, id) ?? throw new NotFound($"Resource ID #0x{id:x}");
            var path = Path.Combine(Dir(kind.ToLowerInvariant()), name + ".xml");
            return File.Exists(path) ? XDocument.Load(path) : throw new NotFound($"Resource ID #0x{id:x} ({name}) has no file");
        }

        private static XElement ValueOf(string element, string name) =>
            Directory.EnumerateFiles(Dir("values"), "*.xml")
                .SelectMany(f => XDocument.Load(f).Root.Elements(element))
                .FirstOrDefault(e => (string)e.Attribute("name") == name)
            ?? throw new NotFound($"no {element} named {name}");

        internal static string String(int id) =>
            ValueOf("string", Name("String", id) ?? throw new NotFound($"String resource ID #0x{id:x}")).Value;

        internal static int Color(int id) =>
            Android.Graphics.Color.ParseColor(ValueOf("color", Name("Color", id) ?? throw new NotFound($"Color resource ID #0x{id:x}")).Value.Trim());

        /// <summary>An attribute value: @string/name reads strings.xml, anything else stays as it is.</summary>
        internal static string Value(string value) =>
            value != null && value.StartsWith("@string/") ? ValueOf("string", value.Substring(8)).Value : value;

        /// <summary>The view class of a layout element: a short name from Android.Widget or
        /// Android.Views, or a fully-qualified Java name.</summary>
        internal static Type ViewType(string element)
        {
            var types = typeof(Res).Assembly.GetTypes().Where(t => typeof(Android.Views.View).IsAssignableFrom(t));
            var names = element.Contains('.')
                ? new[] { element, element.StartsWith("com.") ? element.Substring(4) : element }
                : new[] { "Android.Widget." + element, "Android.Views." + element };
            return types.FirstOrDefault(t => names.Any(n => string.Equals(t.FullName, n, StringComparison.OrdinalIgnoreCase)))
                ?? throw new Android.Views.InflateException($"Binary XML file: Error inflating class {element}");
        }
    }

    /// <summary>Properties/AndroidManifest.xml of the app.</summary>
    internal static class Manifest
    {
        private static XElement root;

        private static XElement Root => root ??= XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml")).Root;

        internal static string Package => (string)Root.Attribute("package");
        internal static string VersionCode => (string)Root.Attribute(Res.AndroidNs + "versionCode");
    }
}

namespace Android.Views
{
    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }
}

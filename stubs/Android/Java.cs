// Stand-in for the Java.Lang and Java.IO bindings of Mono.Android: the base object, classes,
// exceptions, char sequences, files and System.exit, as src/ calls them.
using System;

namespace Java.Lang
{
    public class Object { }

    public interface ICharSequence
    {
        string ToString();
    }

    /// <summary>Plain text as a char sequence (what TextView.Text stores).</summary>
    internal sealed class PlainText : ICharSequence
    {
        private readonly string text;
        public PlainText(string text) { this.text = text ?? ""; }
        public override string ToString() => text;
    }

    public class Class : Object
    {
        public Type Type { get; }
        private Class(Type type) { Type = type; }
        public static Class FromType(Type type) => new Class(type);
    }

    public class Throwable : Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class RuntimeException : Throwable
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    public static class JavaSystem
    {
        /// <summary>Ends the process, as System.exit does on the device.</summary>
        public static void Exit(int status)
        {
            StandIn.Device.Print($"exit: {status}");
            StandIn.Device.Out.Flush();
            Environment.Exit(status);
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public string Path { get; }
        public File(string path) { Path = path; }
    }

    public class FileDescriptor : Java.Lang.Object
    {
        internal string Path { get; }
        internal FileDescriptor(string path) { Path = path; }
    }

    public class IOException : Java.Lang.Throwable
    {
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}

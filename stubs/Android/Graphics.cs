// Stand-in for Android.Graphics and Android.Graphics.Drawables: colours, bitmaps decoded from PNG
// data, and drawables that keep their tint, size and bounds.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;
        public Color(int argb) { this.argb = argb; }

        public int A => (argb >> 24) & 0xFF;
        public int R => (argb >> 16) & 0xFF;
        public int G => (argb >> 8) & 0xFF;
        public int B => argb & 0xFF;
        public int ToArgb() => argb;

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Transparent => new Color(0);
        public static Color LightBlue => new Color(unchecked((int)0xFFADD8E6));

        /// <summary>Reads #RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string colorString)
        {
            // Only the two hex forms are read here; Android's ParseColor also accepts colour names
            // such as "red", which fail in this stub with a FormatException.
            var hex = colorString.TrimStart('#');
            var value = uint.Parse(hex, NumberStyles.HexNumber);
            if (hex.Length == 6) value |= 0xFF000000;
            else if (hex.Length != 8) throw new ArgumentException("Unknown color: " + colorString);
            return new Color(unchecked((int)value));
        }

        public static implicit operator int(Color color) => color.argb;

        public override string ToString() => $"#{R:X2}{G:X2}{B:X2}";
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object { }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
        public override string ToString() => $"[bitmap {Width}×{Height}]";
    }

    public static class BitmapFactory
    {
        private static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>A PNG gives a bitmap of the size its header states; anything else gives null.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // Only a PNG header is read and no pixels are decoded; Android's BitmapFactory also
            // decodes formats such as JPEG, GIF and WebP, which give null here.
            if (data == null || length < 24) return null;
            for (int i = 0; i < PngSignature.Length; i++)
                if (data[offset + i] != PngSignature[i]) return null;
            int width = BigEndian(data, offset + 16), height = BigEndian(data, offset + 20);
            return width > 0 && height > 0 ? new Bitmap(width, height) : null;
        }

        private static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }

    public class Rect
    {
        public int Left, Top, Right, Bottom;
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal Color? Tint { get; private set; }
        public Rect Bounds { get; } = new Rect();
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;

        public void SetTint(int tintColor) { Tint = new Color(tintColor); }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds.Left = left; Bounds.Top = top; Bounds.Right = right; Bounds.Bottom = bottom;
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }
}

/*
 * Decodes a Base64 string with Android's default flags into bytes, then has BitmapFactory build a
 * Bitmap from the whole array.
 */
using Android.Graphics;
using Android.Util;

namespace Mobile_Reviewer.Helpers
{
    public static class BitmapHelper
    {
        public static Bitmap Base64StringToBitmap(this string base64String)
        {
            byte[] decodedBytes = Base64.Decode(base64String, Base64Flags.Default);
            return BitmapFactory.DecodeByteArray(decodedBytes, 0, decodedBytes.Length);
        }
    }
}

/*
 * Holds one category as sent by the server, with its icon as a Base64 string that is turned into a
 * Bitmap only when first needed.
 */
using Android.Graphics;
using Mobile_Reviewer.Helpers;
using Newtonsoft.Json;

namespace Mobile_Reviewer.Models
{
    public class Category
    {
        [JsonIgnore]
        private Bitmap _iconImage;

        public Category() { }

        public Category(Bitmap icon)
        {
            _iconImage = icon;
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Decodes Icon on first read and caches the Bitmap; a Bitmap passed to the constructor is
        /// returned as is, and Icon is then never decoded.
        /// </summary>
        public Bitmap IconImage
        {
            get
            {
                if(_iconImage == null)
                {
                    _iconImage = BitmapHelper.Base64StringToBitmap(Icon);
                }
                return _iconImage;
            }
        }
    }
}

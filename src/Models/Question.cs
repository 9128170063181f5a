/*
 * Models one quiz question as parsed from the server's JSON: option texts, an explanation,
 * attached images and an Answer integer decoded bit by bit into flags. Setting Answer, which
 * Newtonsoft does during parsing, fills AnswerPattern and AnswerCount, so those two are only
 * meaningful after Answer is assigned. Images are looked up by tag, case-insensitively, through
 * GetTagImage and OptionHasImage, which the per-tag properties wrap.
 */
using Android.Graphics;
using Mobile_Reviewer.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Mobile_Reviewer.Models
{
    public class QuestionImage
    {
        [JsonIgnore]
        private Bitmap _image;

        [JsonProperty("tag")]
        public string Tag { get; set; }

        [JsonProperty("data")]
        public string ImageString { get; set; }

        /// <summary>
        /// Decodes ImageString on first read and caches the result; if decoding yields null, the
        /// next read tries again.
        /// </summary>
        public Bitmap Image
        {
            get
            {
                if(_image == null)
                {
                    _image = BitmapHelper.Base64StringToBitmap(ImageString);
                }
                return _image;
            }
        }
    }

    public class Question
    {
        private int _answer;

        /// <summary>
        /// Holds eight flags, one per bit of Answer, and only the Answer setter fills them.
        /// </summary>
        public bool[] AnswerPattern { get; private set; } = new bool[8];

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("q")]
        public string Q { get; set; }

        [JsonProperty("a")]
        public string A { get; set; }

        [JsonProperty("b")]
        public string B { get; set; }

        [JsonProperty("c")]
        public string C { get; set; }

        [JsonProperty("d")]
        public string D { get; set; }

        [JsonProperty("e")]
        public string E { get; set; }

        [JsonProperty("f")]
        public string F { get; set; }

        [JsonProperty("g")]
        public string G { get; set; }

        [JsonProperty("h")]
        public string H { get; set; }

        [JsonProperty("x")]
        public string Explanation { get; set; }

        [JsonProperty("y")]
        public string Category { get; set; }

        [JsonProperty("z")]
        public int Answer
        {
            get
            {
                return _answer;
            }
            // Decodes the low eight bits, highest first. For 5, weights 128 down to 8 give
            // quotient 0; weight 4 gives 1, so AnswerPattern[2] is set and e drops to 1; weight 2
            // gives 0; weight 1 gives 1, so AnswerPattern[0] is set. AnswerCount becomes 2.
            set
            {
                _answer = value;
                int numCorrect = 0;
                int e = _answer;
                int weight = 128;
                for (int i = 7; i >= 0; i--)
                {
                    int r = 0;
                    // Only a quotient of exactly 1 sets a flag. A negative value never gives 1. A
                    // value of 256 or more gives at least 2 at weight 128, leaves e unchanged, and
                    // gives more at each smaller weight. Both kinds therefore set no flag and
                    // leave a count of 0.
                    int result = System.Math.DivRem(e, weight, out r);
                    if (result == 1)
                    {
                        AnswerPattern[i] = true;
                        numCorrect += 1;
                        e -= weight;
                    }
                    weight = weight / 2;
                }
                AnswerCount = numCorrect;
            }
        }

        [JsonProperty("images")]
        public List<QuestionImage> Images { get; set; }

        public bool IsAnswered { get; set; } = false;

        public bool IsCorrect { get; set; } = false;

        // This will calculate how question is marked, it defaults based on the Answer pattern calculation
        public int AnswerCount { get; private set; }

        // Image indicators
        public bool TagHasImageQ { get { return OptionHasImage("Q"); } }
        public bool TagHasImageA { get { return OptionHasImage("A"); } }
        public bool TagHasImageB { get { return OptionHasImage("B"); } }
        public bool TagHasImageC { get { return OptionHasImage("C"); } }
        public bool TagHasImageD { get { return OptionHasImage("D"); } }
        public bool TagHasImageE { get { return OptionHasImage("E"); } }
        public bool TagHasImageF { get { return OptionHasImage("F"); } }
        public bool TagHasImageG { get { return OptionHasImage("G"); } }
        public bool TagHasImageH { get { return OptionHasImage("H"); } }
        public bool TagHasImageX { get { return OptionHasImage("X"); } }

        // Images
        public QuestionImage TagImageQ { get { return GetTagImage("Q"); } }
        public QuestionImage TagImageA { get { return GetTagImage("A"); } }
        public QuestionImage TagImageB { get { return GetTagImage("B"); } }
        public QuestionImage TagImageC { get { return GetTagImage("C"); } }
        public QuestionImage TagImageD { get { return GetTagImage("D"); } }
        public QuestionImage TagImageE { get { return GetTagImage("E"); } }
        public QuestionImage TagImageF { get { return GetTagImage("F"); } }
        public QuestionImage TagImageG { get { return GetTagImage("G"); } }
        public QuestionImage TagImageH { get { return GetTagImage("H"); } }
        public QuestionImage TagImageX { get { return GetTagImage("X"); } }

        /// <summary>
        /// Compares lowercased tags, so "a" and "A" match; returns the first matching image, or
        /// null when Images is null or no tag matches.
        /// </summary>
        public QuestionImage GetTagImage(string tag)
        {
            if (Images == null) return null;
            return Images.Find(i => i.Tag.ToLower() == tag.ToLower());
        }

        /// <summary>
        /// Uses the same case-insensitive match as GetTagImage but reports only whether a match
        /// exists.
        /// </summary>
        public bool OptionHasImage(string tag)
        {
            if (Images == null) return false;
            return Images.Exists(i => i.Tag.ToLower() == tag.ToLower());
        }
    }
}

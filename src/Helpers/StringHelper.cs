/*
 * Lazily yields every start index of needle in haystack, scanning from left to right.
 */
using System.Collections.Generic;

namespace Mobile_Reviewer.Helpers
{
    public static class StringHelper
    {
        public static IEnumerable<int> IndexesOf(this string haystack, string needle)
        {
            int lastIndex = 0;

            while (true)
            {
                int index = haystack.IndexOf(needle, lastIndex);

                if (index == -1)
                    yield break;

                yield return index;

                // Resuming past the match keeps matches from overlapping: "aaaa" searched for "aa"
                // yields 0 and 2, not 1.
                lastIndex = index + needle.Length;
            }
        }
    }
}

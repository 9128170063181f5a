/*
 * Carries the parsed reply body; each request fills only the fields its endpoint returns.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Mobile_Reviewer.Models
{
    public class ResponseData
    {
        /// <summary>
        /// Has no JsonProperty, so Newtonsoft fills it from a "Message" key matched
        /// case-insensitively.
        /// </summary>
        public string Message { get; set; }

        [JsonProperty("categories")]
        public List<Category> Categories { get; set; }

        [JsonProperty("questions")]
        public List<Question> Questions { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}

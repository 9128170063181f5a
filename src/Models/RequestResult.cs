/*
 * Pairs the HTTP status with the parsed body; ResponseData stays null when no body was read.
 */
using System.Net;

namespace Mobile_Reviewer.Models
{
    public class RequestResult
    {
        public HttpStatusCode Code { get; set; }

        public ResponseData ResponseData { get; set; }
    }
}

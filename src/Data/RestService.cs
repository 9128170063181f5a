/*
 * Sends each request as an indented JSON POST to a PHP endpoint under Globals.Server and turns the
 * reply into a RequestResult. All four methods follow the same path: build an anonymous object
 * with snake_case names, serialize it, post it from a new HttpClient carrying an X-Requested-With
 * header, and parse the body into ResponseData only on status 200. Any other status or thrown
 * exception is logged to the Android log and yields null. SubmitFeedback also returns a body-less
 * result for 503. Callers must therefore check for null before reading Code.
 */
using Android.Util;
using Mobile_Reviewer.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Mobile_Reviewer.Data
{
    public class RestService : IRestService
    {
        HttpClient _client;

        public RestService()
        {
            _client = new HttpClient();
            // This 256000-byte cap is set on the constructor's client only; each request method
            // swaps in a new client before posting, so the cap does not limit their responses.
            _client.MaxResponseContentBufferSize = 256000;
        }

        public async Task<RequestResult> GetCategories(int applicationId)
        {
            string baseAddress = Globals.Server;

            // The Uri is built before the try, so a malformed Globals.Server faults the returned
            // task instead of being logged and turned into null.
            Uri uri = new Uri(baseAddress + "/categories.php");
            // For applicationId 5 this serializes as {"application_id": 5}, spread over indented
            // lines; the names are already snake_case, so the naming strategy leaves them
            // unchanged.
            var request = new
            {
                application_id = applicationId,
            };
            try
            {
                // A fresh resolver and fresh settings are made on each call; only the naming
                // strategy and the indentation differ from Newtonsoft's defaults.
                DefaultContractResolver contractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy()
                };
                var json = JsonConvert.SerializeObject(request, new JsonSerializerSettings
                {
                    ContractResolver = contractResolver,
                    Formatting = Formatting.Indented
                });
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                // Replaces the field, so each request runs on a fresh client with its default
                // settings.
                _client = new HttpClient();
                // Because the client is new, Add runs only once on it and the header carries a
                // single value.
                _client.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
                HttpResponseMessage response = await _client.PostAsync(uri, content);
                // This logs for any 2xx status, but only 200 is parsed below; a 204, for instance,
                // logs success here and still returns null from the default branch.
                if (response.IsSuccessStatusCode)
                {
                    Log.Info("Get Categories", "Request successfull.");
                }

                // Switching on the exact status rather than on IsSuccessStatusCode is what limits
                // parsing to 200.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        {
                            // The body is read by blocking on ReadAsStringAsync and must be JSON
                            // that fits ResponseData; a parse failure is caught below and returns
                            // null.
                            return new RequestResult
                            {
                                Code = response.StatusCode,
                                ResponseData = JsonConvert.DeserializeObject<ResponseData>(response.Content.ReadAsStringAsync().Result)
                            };
                        }
                    // Every non-200 status ends here with null, and the status itself is not
                    // passed back.
                    default:
                        {
                            Log.Error("Get Categories", "Something went wrong.");
                            return null;
                        }
                }

            }
            catch (Exception ex)
            {
                // Network errors, timeouts and JSON parse errors all land here; only the message
                // is logged, and the caller sees null, the same as for a bad status.
                Log.Error("Get Categories", "ERROR: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Follows the same path as GetCategories, with the category and a row limit added to the
        /// body.
        /// </summary>
        public async Task<RequestResult> GetQuestions(int applicationId, int categoryId, int limit)
        {
            string baseAddress = Globals.Server;

            Uri uri = new Uri(baseAddress + "/questions.php");
            // limit serializes as "limit".
            var request = new
            {
                application_id = applicationId,
                category_id = categoryId,
                limit,
            };
            try
            {
                DefaultContractResolver contractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy()
                };
                var json = JsonConvert.SerializeObject(request, new JsonSerializerSettings
                {
                    ContractResolver = contractResolver,
                    Formatting = Formatting.Indented
                });
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                _client = new HttpClient();
                _client.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
                HttpResponseMessage response = await _client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    Log.Info("Get Questions", "Request successfull.");
                }

                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        {
                            return new RequestResult
                            {
                                Code = response.StatusCode,
                                ResponseData = JsonConvert.DeserializeObject<ResponseData>(response.Content.ReadAsStringAsync().Result)
                            };
                        }
                    default:
                        {
                            Log.Error("Get Questions", "Something went wrong.");
                            return null;
                        }
                }

            }
            catch (Exception ex)
            {
                Log.Error("Get Questions", "ERROR: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Follows the same path as GetCategories; the caller's string travels as the JSON field
        /// "name".
        /// </summary>
        public async Task<RequestResult> GetMetadata(int applicationId, string name)
        {
            string baseAddress = Globals.Server;

            Uri uri = new Uri(baseAddress + "/metadata.php");
            var request = new
            {
                application_id = applicationId,
                name
            };
            try
            {
                DefaultContractResolver contractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy()
                };
                var json = JsonConvert.SerializeObject(request, new JsonSerializerSettings
                {
                    ContractResolver = contractResolver,
                    Formatting = Formatting.Indented
                });
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                _client = new HttpClient();
                _client.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
                HttpResponseMessage response = await _client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    Log.Info("Get Metadata", "Request successfull.");
                }

                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        {
                            return new RequestResult
                            {
                                Code = response.StatusCode,
                                ResponseData = JsonConvert.DeserializeObject<ResponseData>(response.Content.ReadAsStringAsync().Result)
                            };
                        }
                    default:
                        {
                            Log.Error("Get Metadata", "Something went wrong.");
                            return null;
                        }
                }

            }
            catch (Exception ex)
            {
                Log.Error("Get Metadata", "ERROR: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Follows the same path as the other requests, except that status 503 gets its own
        /// non-null result so callers can tell it apart from other failures.
        /// </summary>
        public async Task<RequestResult> SubmitFeedback(int applicationId, int questionId, int typeId, string feedbackDetails)
        {
            string baseAddress = Globals.Server;

            Uri uri = new Uri(baseAddress + "/feedback.php");
            // feedbackDetails is sent under the key "details"; with applicationId 1, questionId 7
            // and typeId 2, the body holds application_id 1, question_id 7, type_id 2 and details.
            var request = new
            {
                application_id = applicationId,
                question_id = questionId,
                type_id = typeId,
                details = feedbackDetails
            };
            try
            {
                DefaultContractResolver contractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy()
                };
                var json = JsonConvert.SerializeObject(request, new JsonSerializerSettings
                {
                    ContractResolver = contractResolver,
                    Formatting = Formatting.Indented
                });
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                _client = new HttpClient();
                _client.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
                HttpResponseMessage response = await _client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    Log.Info("Submit Feedback", "Request successfull.");
                }

                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        {
                            return new RequestResult
                            {
                                Code = response.StatusCode,
                                ResponseData = JsonConvert.DeserializeObject<ResponseData>(response.Content.ReadAsStringAsync().Result)
                            };
                        }
                    // Returns Code 503 with ResponseData left null; the body is not read.
                    case HttpStatusCode.ServiceUnavailable:
                        {
                            return new RequestResult
                            {
                                Code = response.StatusCode,
                            };
                        }
                    default:
                        {
                            Log.Error("Submit Feedback", "Something went wrong.");
                            return null;
                        }
                }

            }
            catch (Exception ex)
            {
                Log.Error("Submit Feedback", "ERROR: " + ex.Message);
                return null;
            }
        }
    }
}

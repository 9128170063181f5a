/*
 * Routes each request through one IRestService chosen at construction and adds no logic of its
 * own. Each TaskAsync method forwards its arguments and returns that service's task unchanged, so
 * results, nulls and failures come straight from the service.
 */
using Mobile_Reviewer.Models;
using System.Threading.Tasks;

namespace Mobile_Reviewer.Data
{
    public class RequestManager
    {
        IRestService _restService;

        static RequestManager _manager;

        /// <summary>
        /// Creates the shared instance on first read, wired to the concrete RestService, and
        /// returns that same instance on later reads.
        /// </summary>
        public static RequestManager Manager
        {
            get
            {
                if(_manager == null)
                {
                    _manager = new RequestManager(new RestService());
                }
                return _manager;
            }
        }

        /// <summary>
        /// Accepts any IRestService, so a caller can build a separate manager around another
        /// implementation instead of the shared one.
        /// </summary>
        public RequestManager(IRestService service)
        {
            _restService = service;
        }

        public IRestService Service
        {
            get
            {
                return _restService;
            }
        }

        public Task<RequestResult> GetCategoriesTaskAsync(int applicationId)
        {
            return _restService.GetCategories(applicationId);
        }

        public Task<RequestResult> GetQuestionsTaskAsync(int applicationId, int categoryId, int limit)
        {
            return _restService.GetQuestions(applicationId, categoryId, limit);
        }

        public Task<RequestResult> GetMetadataTaskAsync(int applicationId, string param)
        {
            return _restService.GetMetadata(applicationId, param);
        }

        public Task<RequestResult> SubmitFeedbackTaskAsync(int applicationId, int questionId, int typeId, string feedbackDetails)
        {
            return _restService.SubmitFeedback(applicationId, questionId, typeId, feedbackDetails);
        }
    }
}

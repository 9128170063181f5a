/*
 * Declares the four server calls the app makes, each keyed by an application id and each resolving
 * to a RequestResult for the caller to inspect.
 */
using Mobile_Reviewer.Models;
using System.Threading.Tasks;

namespace Mobile_Reviewer.Data
{
    public interface IRestService
    {
        Task<RequestResult> GetCategories(int applicationId);

        Task<RequestResult> GetQuestions(int applicationId, int categoryId, int limit);

        Task<RequestResult> GetMetadata(int applicationId, string param);

        Task<RequestResult> SubmitFeedback(int applicationId, int questionId, int typeId, string feedbackDetails);
    }
}

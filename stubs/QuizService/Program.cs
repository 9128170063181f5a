// A small working replacement of the quiz web service, for local runs and tests of the app.
//
// It answers the four POST routes the app's RestService calls, under /api, with JSON bodies whose
// fields are snake_case. The question bank is a JSON file read anew on each request, so it can be
// edited while the service runs.
//
// Usage: dotnet QuizService.dll --urls http://127.0.0.1:5080 [--bank <path>] [--feedback <path>]
//   --bank      question bank file (default: bank.json beside the program)
//   --feedback  file that feedback lines are appended to (default: feedback.log beside the bank)

using System.Text.Encodings.Web;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
// Per-request framework logs are left out so that the feedback lines stand out on stdout.
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();

string bankPath = Path.GetFullPath(app.Configuration["bank"] is { Length: > 0 } b
    ? b
    : Path.Combine(AppContext.BaseDirectory, "bank.json"));
string feedbackPath = Path.GetFullPath(app.Configuration["feedback"] is { Length: > 0 } f
    ? f
    : Path.Combine(Path.GetDirectoryName(bankPath) ?? ".", "feedback.log"));
var feedbackLock = new object();

var json = new JsonSerializerOptions(JsonSerializerDefaults.Web)
{
    PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
    // The replies are read as JSON, never embedded in HTML, so characters such as < and & and
    // non-ASCII text are written as they are, which keeps the replies readable.
    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
};

app.Logger.LogInformation("Question bank: {Bank}; feedback file: {Feedback}", bankPath, feedbackPath);

var api = app.MapGroup("/api");

api.MapPost("/categories.php", async (HttpRequest request) =>
{
    var body = await ReadBody<CategoriesRequest>(request);
    if (body?.ApplicationId is not int appId)
        return Error(400, "A body with application_id is required.");
    return WithApplication(appId, application => Results.Json(new
    {
        categories = application.Categories.Select(c => new CategoryReply(c.Id, c.Name, c.Icon)),
    }, json));
});

api.MapPost("/questions.php", async (HttpRequest request) =>
{
    var body = await ReadBody<QuestionsRequest>(request);
    if (body?.ApplicationId is not int appId || body.CategoryId is not int categoryId)
        return Error(400, "A body with application_id and category_id is required.");
    if (body.Limit is < 0)
        return Error(400, "limit must not be negative.");
    return WithApplication(appId, application =>
    {
        var category = application.Categories.FirstOrDefault(c => c.Id == categoryId);
        if (category is null)
            return Error(404, $"Unknown category {categoryId}.");
        var questions = application.Questions
            .Where(q => q.CategoryId == categoryId)
            .Take(body.Limit ?? int.MaxValue)
            .Select(q => new QuestionReply(q.Id, q.Q, q.A, q.B, q.C, q.D, q.E, q.F, q.G, q.H, q.X,
                category.Name, q.Z, q.Images ?? []));
        return Results.Json(new { questions }, json);
    });
});

api.MapPost("/metadata.php", async (HttpRequest request) =>
{
    var body = await ReadBody<MetadataRequest>(request);
    if (body?.ApplicationId is not int appId || string.IsNullOrEmpty(body.Name))
        return Error(400, "A body with application_id and name is required.");
    return WithApplication(appId, application =>
    {
        if (!application.Metadata.TryGetValue(body.Name, out var value))
            return Error(404, $"Unknown metadata name '{body.Name}'.");
        // Values are always answered as strings, whatever JSON type the bank gives them.
        string text = value.ValueKind == JsonValueKind.String ? value.GetString()! : value.GetRawText();
        return Results.Json(new { value = text }, json);
    });
});

api.MapPost("/feedback.php", async (HttpRequest request) =>
{
    var body = await ReadBody<FeedbackRequest>(request);
    if (body?.ApplicationId is not int appId || body.QuestionId is null || body.TypeId is null)
        return Error(400, "A body with application_id, question_id and type_id is required.");
    return WithApplication(appId, _ =>
    {
        string line = JsonSerializer.Serialize(body, json);
        lock (feedbackLock)
        {
            File.AppendAllText(feedbackPath, line + "\n");
            Console.WriteLine("Feedback: " + line);
        }
        return Results.Json(new { message = "Feedback received." }, json);
    });
});

app.Run();

// Reads the JSON body; null when it is missing, malformed or of the wrong shape.
async Task<T?> ReadBody<T>(HttpRequest request) where T : class
{
    try
    {
        return await JsonSerializer.DeserializeAsync<T>(request.Body, json);
    }
    catch (JsonException)
    {
        return null;
    }
}

// Loads the bank and runs the handler for the given application; 404 when the bank lacks it.
IResult WithApplication(int applicationId, Func<Application, IResult> handle)
{
    Bank? bank;
    try
    {
        using var stream = File.OpenRead(bankPath);
        bank = JsonSerializer.Deserialize<Bank>(stream, json);
    }
    catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException)
    {
        app.Logger.LogError("Cannot read the question bank {Bank}: {Error}", bankPath, e.Message);
        return Error(500, "The question bank cannot be read.");
    }
    var application = bank?.Applications?.FirstOrDefault(a => a.Id == applicationId);
    return application is null
        ? Error(404, $"Unknown application {applicationId}.")
        : handle(application with
        {
            // Sections the bank leaves out count as empty.
            Metadata = application.Metadata ?? [],
            Categories = application.Categories ?? [],
            Questions = application.Questions ?? [],
        });
}

IResult Error(int status, string message) => Results.Json(new { message }, json, statusCode: status);

// Request bodies, as the app sends them (snake_case on the wire).
record CategoriesRequest(int? ApplicationId);
record QuestionsRequest(int? ApplicationId, int? CategoryId, int? Limit);
record MetadataRequest(int? ApplicationId, string? Name);
record FeedbackRequest(int? ApplicationId, int? QuestionId, int? TypeId, string? Details);

// The bank file: {"applications":[{"id", "metadata":{name: value}, "categories":[...], "questions":[...]}]}.
record Bank(List<Application>? Applications);
record Application(int Id, Dictionary<string, JsonElement> Metadata, List<BankCategory> Categories,
    List<BankQuestion> Questions);
record BankCategory(int Id, string Name, string? Icon);
// Z is the bit mask of correct options (bit 0 = A ... bit 7 = H); unused options are null or absent.
record BankQuestion(int Id, int CategoryId, string Q, string? A, string? B, string? C, string? D,
    string? E, string? F, string? G, string? H, string? X, int Z, List<QuestionImage>? Images);
// Tag "Q" is the question image, "X" the explanation image; Data is a base64 PNG.
record QuestionImage(string Tag, string Data);

// Replies, in the shapes the app's models read.
record CategoryReply(int Id, string Name, string? Icon);
record QuestionReply(int Id, string Q, string? A, string? B, string? C, string? D, string? E,
    string? F, string? G, string? H, string? X, string Y, int Z, List<QuestionImage> Images);

using System.Text.Json.Nodes;

namespace Mobile_Reviewer.Tests;

/// <summary>Steps of a user and edits of the bank copy, shared by the app tests.</summary>
static class Steps
{
    /// <summary>Opens the main screen and waits for its categories.</summary>
    public static string OpenMain(this AppFixture app)
    {
        app.Start(typeof(MainActivity));
        return app.WaitFor("txt_Name: History");
    }

    /// <summary>Taps the category in the row (General Science 0, Mathematics 1, History 2); returns the first question.</summary>
    public static string Exam(this AppFixture app, int row)
    {
        app.OpenMain();
        app.TakeOutput();
        app.Do($"item listview {row}");
        return app.WaitFor("txtItemNo: 1 of ", 10);
    }

    /// <summary>Edits application 4 of the bank copy; disposing restores the bank.</summary>
    public static IDisposable Bank(this AppFixture app, Action<JsonNode> edit)
    {
        var saved = File.ReadAllText(app.BankPath);
        var bank = JsonNode.Parse(saved)!;
        edit(bank["applications"]![0]!);
        File.WriteAllText(app.BankPath, bank.ToJsonString());
        return new Undo(() => File.WriteAllText(app.BankPath, saved));
    }

    /// <summary>Adds a category (the first one's icon) holding copies of the questions with the ids.</summary>
    public static JsonNode AddCategory(this JsonNode application, int id, string name, params int[] questions)
    {
        var categories = application["categories"]!.AsArray();
        categories.Add(new JsonObject { ["id"] = id, ["name"] = name, ["icon"] = categories[0]!["icon"]!.DeepClone() });
        var all = application["questions"]!.AsArray();
        foreach (var (question, i) in questions.Select((q, i) => (q, i)))
        {
            var copy = all.First(q => (int)q!["id"]! == question)!.DeepClone();
            copy["id"] = id * 100 + i + 1;
            copy["category_id"] = id;
            all.Add(copy);
        }
        return all.Last()!;
    }

    /// <summary>Points the app at a closed port; disposing points it back at the service.</summary>
    public static IDisposable NoServer(this AppFixture app)
    {
        Environment.SetEnvironmentVariable("REVIEWER_SERVER", "http://127.0.0.1:9/api");
        return new Undo(() => Environment.SetEnvironmentVariable("REVIEWER_SERVER", app.Server));
    }

    private sealed class Undo(Action undo) : IDisposable
    {
        public void Dispose() => undo();
    }
}

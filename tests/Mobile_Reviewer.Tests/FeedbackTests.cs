/*
 * Covers feedback sent after a graded question: the menu, each kind's dialog, the details length
 * check and what reaches the service's feedback file. Every test in the collection shares that
 * file, so each test counts its lines first and looks only at lines added after.
 */
using Xunit;

namespace Mobile_Reviewer.Tests;

[Collection("app")]
public class FeedbackTests(AppFixture app)
{
    private static string Screen => StandIn.Device.Screen();

    /// <summary>
    /// The service creates the file on its first append, so before any feedback this gives no
    /// lines.
    /// </summary>
    private string[] Stored() => File.Exists(app.FeedbackPath) ? File.ReadAllLines(app.FeedbackPath) : [];

    /// <summary>Answers the first Mathematics question (201), so that Feedback shows.</summary>
    private void Graded()
    {
        app.Exam(1);
        app.Do("tap btnOptionB");
        app.WaitFor("btnFeedback: Feedback");
    }

    [Fact]
    public void FeedbackOffersSixKindsAndCancelClosesTheMenu()
    {
        Graded();
        app.Do("tap btnFeedback");
        Assert.Contains("""
            btn_ExplanationCorrection: Explanation Correction
            btn_AnswerCorrection: Answer Correction
            btn_QuestionCorrection: Question Correction
            btn_FeatureSuggestion: Feature Suggestion
            btn_ResourceSuggestion: Resource Suggestion
            btn_Others: Others
            btn_Cancel: Cancel
            """, Screen);
        app.Do("tap btn_Cancel");
        Assert.StartsWith("== QuestionActivity", Screen);
    }

    [Fact]
    public void EachKindOpensTheDialogWithItsHelpAndCancelLetsTheExamGoOn()
    {
        Graded();
        foreach (var (kind, help) in new[]
        {
            ("ExplanationCorrection", "Please provide detailed explanation."),
            ("AnswerCorrection", "Please provide detailed answer."),
            ("QuestionCorrection", "Please provide question details."),
            ("FeatureSuggestion", "Please provide any features that you want to see on this app."),
            ("ResourceSuggestion", "Please provide links to questionnaires/resources that you want to see on this app."),
            ("Others", "Please provide any other feedbak/concerns."),
        })
        {
            app.Do("tap btnFeedback", "tap btn_" + kind);
            var dialog = Screen;
            Assert.Contains("input_Details: " + help, dialog);
            Assert.DoesNotContain("btn_Others", dialog); // the menu closed
            app.Do("tap btn_Cancel");
            Assert.StartsWith("== QuestionActivity", Screen);
        }
        // After six cancelled dialogs, the graded question still lets Next move on.
        app.Do("tap btnNext");
        Assert.Contains("txtItemNo: 2 of 4", Screen);
    }

    [Fact]
    public void DetailsOf10To2000CharactersAreStoredAndOthersRefused()
    {
        Graded();
        var before = Stored().Length;
        app.Do("tap btnFeedback", "tap btn_AnswerCorrection");
        // Answer B! has 9 characters and the x string has 2001, one past each end of the range, so
        // both are refused and the dialog stays open.
        foreach (var details in new[] { "Answer B!", new string('x', 2001) })
        {
            app.Do("type txt_Details " + details, "tap btn_Submit");
            Assert.Contains("txt_Error: Details must be at least 10 and not more than 2,000 characters long.", Screen);
        }
        // Answer: B! has exactly 10 characters and the x string exactly 2000, so both ends of the
        // range are accepted.
        foreach (var details in new[] { "Answer: B!", new string('x', 2000) })
        {
            // Clearing the output first keeps an earlier toast from passing the check.
            app.TakeOutput();
            app.Do("type txt_Details " + details, "tap btn_Submit");
            app.WaitFor("== QuestionActivity");
            Assert.Contains("toast: Thank you for sending your feedback.", app.TakeOutput());
            app.Do("tap btnFeedback", "tap btn_AnswerCorrection");
        }
        var stored = Stored().Skip(before).ToArray();
        Assert.Equal(2, stored.Length);
        // Each accepted submission is one line, the request body as the service serialises it; 201
        // is the graded question, and 20 is the type sent for an answer correction.
        Assert.Equal("""{"application_id":4,"question_id":201,"type_id":20,"details":"Answer: B!"}""", stored[0]);
        Assert.Contains(new string('x', 2000) + "\"}", stored[1]);
    }

    [Fact]
    public void WithoutServerTheDialogStaysOpenWithItsText()
    {
        Graded();
        var before = Stored().Length;
        app.Do("tap btnFeedback", "tap btn_Others", "type txt_Details The image is missing.");
        string dialog;
        using (app.NoServer())
        {
            app.Do("tap btn_Submit");
            // The error is awaited inside the block, while the service is still unreachable.
            dialog = app.WaitFor("txt_Error: Failed to connect to server. Please check your internet connection.");
        }
        // The typed details survive the failure, and nothing reaches the feedback file.
        Assert.Contains("txt_Details: The image is missing.", dialog);
        Assert.Equal(before, Stored().Length);
    }
}

/*
 * Checks the score screen after the History exam is taken through the UI, or after
 * ScoreActivity.Questions is filled directly. It also checks that leaving the score screen returns
 * to the main screen.
 */
using Mobile_Reviewer.Models;
using Xunit;

namespace Mobile_Reviewer.Tests;

[Collection("app")]
public class ScoreTests(AppFixture app)
{
    /// <summary>Takes the History exam, 301 right, 302 wrong, 303 right; returns the score screen.</summary>
    private string History()
    {
        app.Exam(2);
        app.Do("tap btnOptionC", "tap btnNext", "tap btnOptionA", "tap btnOptionB", "tap btnOptionC", "tap btnNext",
            "tap btnOptionB", "tap btnNext");
        return app.WaitFor("Coverage", 10);
    }

    [Fact]
    public void TheScoreShowsTheResultPerCategoryAndTheCoverageChart()
    {
        var screen = History();
        // Exam cleared the output before the category tap, so this ad line was written during the
        // exam or on the score screen.
        Assert.Contains("ad: interstitial YOUR_RESULT_INTERSTITIAL_AD_UNIT_ID", app.TakeOutput());
        Assert.StartsWith("== ScoreActivity: Exam Result", screen);
        Assert.Contains("""
              txt_Score: 2/3
              txt_Rating: 67%
              layout_Main
                TextView: History
                TextView: 2/3 (67%)
            """, screen);
        // The slices count questions per category, not right answers: 3 asked, all History, gives
        // 100%.
        Assert.Contains("""
                [licence] this chart control runs without a valid licence key
                Coverage
                slice History: 3 (100%)
                legend: History
            """, screen);

        // 17 of 30 right: 27 Algebra questions (15 right), 3 Geometry ones (2 right).
        ScoreActivity.Questions = Enumerable.Range(0, 30)
            .Select(i => new Question { Category = i < 27 ? "Algebra" : "Geometry", IsCorrect = i < 15 || i > 27 }).ToList();
        // Started with the questions set above, with no exam.
        app.Start(typeof(ScoreActivity));
        screen = app.WaitFor("Coverage", 10);
        // 17/30 is 56.7% and shows as 57%, so the rating is rounded, not truncated; 15/27 likewise
        // gives 56%.
        Assert.Contains("txt_Score: 17/30\n  txt_Rating: 57%", screen);
        Assert.Contains("TextView: Algebra\n    TextView: 15/27 (56%)", screen);
        Assert.Contains("TextView: Geometry\n    TextView: 2/3 (67%)", screen);
        Assert.Contains("slice Algebra: 27 (90%)\n    slice Geometry: 3 (10%)", screen);
    }

    /// <summary>
    /// The button, back and home must each lead to MainActivity.
    /// </summary>
    [Theory]
    [InlineData("tap btn_Menu")]
    [InlineData("back")]
    [InlineData("home")]
    public void LeavingTheScoreReturnsToTheMainScreenNotTheExam(string command)
    {
        History();
        app.Do(command);
        Assert.StartsWith("== MainActivity", StandIn.Device.Screen());
    }
}

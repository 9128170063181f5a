/*
 * Drives exams through the shared AppFixture and reads the device's screen as text, where each
 * view shows as its id and text, and an option button adds two spaces and its text colour. In the
 * assertions, #424242 is an untouched option, #1565C0 a picked one before grading, #D32F2F a wrong
 * pick and #2E7D32 a correct option. AnswerMaskTests needs no app and checks the Question model's
 * answer bit mask alone.
 */
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Mobile_Reviewer.Models;
using Newtonsoft.Json;
using Xunit;

namespace Mobile_Reviewer.Tests;

/// <summary>
/// One fixture, and so one service and one device, serves every test in this collection, and xUnit
/// runs these tests one at a time.
/// </summary>
[Collection("app")]
public class ExamTests(AppFixture app)
{
    private static string Screen => StandIn.Device.Screen();

    /// <summary>
    /// Each message the answer text may show after a correct answer; a later step accepts whichever
    /// one is shown.
    /// </summary>
    private static readonly string[] Praise = ("Superb! | Fantastic! | Excellent! | Good job! | You’re on the right track now! | " +
        "Keep up the great work! | Good job! Keep it up! | Keep up the hard work! | You’re doing a great job! | " +
        "That’s coming along nicely! | Now you’ve got the hang of it! | You made it look easy! | You’ve almost mastered that! | " +
        "Keep it up! | You’re learning fast! | You’re getting better every day! | Way to go! | Well, look at you go! | " +
        "Nice work! | Now that’s what I call a fine job! | Good going! | Well done! | That’s the right way to do it! | " +
        "Nothing can stop you now! | Sensational! | You make it look easy! | Right on! | Terrific! | You are doing a good job! | " +
        "You are learning fast! | You are very good at that! | You must have been practicing! | You remembered! | " +
        "You’re getting better and better! | You’re really improving!").Split(" | ");

    /// <summary>A real PNG of 400×1000 pixels.</summary>
    private const string TallPng = "iVBORw0KGgoAAAANSUhEUgAAAZAAAAPoAQAAAADYKpXkAAAASElEQVR42u3BAQ0AAADCoPdPbQ43oAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAB4Msc4AAFNWG1mAAAAAElFTkSuQmCC";

    [Fact]
    public void AnExamStartsWithAnAdAndTheCategorysFirstQuestion()
    {
        var screen = app.Exam(1);
        // Ads and sounds go to the device output rather than the screen, so they are checked in
        // what TakeOutput collects.
        Assert.Contains("ad: interstitial YOUR_EXAM_INTERSTITIAL_AD_UNIT_ID", app.TakeOutput());
        Assert.Contains("txtItemNo: 1 of 4", screen);
        Assert.Contains("txtScore: Score: 0", screen);
        Assert.Contains("txtQuestion: What is 7 × 8?", screen);
        Assert.Contains("btnOptionD: 48  #424242", screen);
        Assert.DoesNotContain("layoutOptionE", screen); // options without text are hidden
    }

    [Fact]
    public void AnsweringGradesTheQuestionAndNextShowsTheNextOne()
    {
        app.Exam(1);
        app.Do("tap btnOptionA", "tap btnOptionC"); // wrong; once graded, taps change nothing
        var screen = Screen;
        Assert.Contains("sound: wrong_answer.mp3", app.TakeOutput());
        // The wrong pick of A grades the question: A turns red, the correct B turns green, and the
        // untouched C keeps its letter circle and neutral colour.
        Assert.Contains("""
                layoutOptionA
                  imgA: circle_wrong
                  btnOptionA: 54  #D32F2F
                layoutOptionB
                  imgB: circle_correct
                  btnOptionB: 56  #2E7D32
                layoutOptionC
                  imgC: circle_c
                  btnOptionC: 64  #424242
            """, screen);
        Assert.Contains("""
                layoutAnswer
                  imgAnswer: ic_wrong
                  txtAnswer: Wrong answer!  wrong_answer
                  txtExplanation: 7 × 8 = 56.
                    Check: 56 ÷ 8 = 7.
                btnFeedback: Feedback
                btnNext: Next
            """, screen);
        Assert.Contains("txtScore: Score: 0", screen);

        app.Do("tap btnNext");
        screen = Screen;
        Assert.Contains("txtItemNo: 2 of 4", screen);
        Assert.Contains("txtQuestion: How many sides does this shape have?\n      [image 864×864]\n", screen);
        Assert.Equal(4, Regex.Matches(screen, "#424242").Count);
        foreach (var x in "ABCD") Assert.Contains($"img{x}: circle_{char.ToLower(x)}", screen);
        Assert.DoesNotContain("layoutAnswer", screen);

        app.Do("tap btnOptionA");
        screen = Screen;
        Assert.Contains("sound: correct_answer.mp3", app.TakeOutput());
        // The regex takes the text between the label and the two spaces before the colour name,
        // and that text must be one of the praise messages.
        Assert.Contains(Regex.Match(screen, "txtAnswer: (.*)  correct_answer").Groups[1].Value, Praise);
        Assert.Contains("imgAnswer: ic_correct", screen);
        Assert.Contains("txtScore: Score: 1", screen);
    }

    [Fact]
    public void GradingWaitsForAsManyOptionsAsAnswersAndRevealsTheCorrectOnes()
    {
        using var _ = app.Bank(b => b.AddCategory(9, "Grading", 105, 105, 104));
        app.Exam(3);
        // This question has two correct options, B and D, so one pick only marks A in blue and
        // grades nothing.
        app.Do("tap btnOptionA");
        Assert.Contains("btnOptionA: Shark  #1565C0", Screen);
        app.Do("tap btnOptionA", "tap btnOptionB"); // A off again; one of the two answers
        var screen = Screen;
        Assert.Contains("btnOptionA: Shark  #424242", screen);
        Assert.DoesNotContain("layoutAnswer", screen);
        app.Do("tap btnOptionD");
        Assert.Contains("imgAnswer: ic_correct", Screen);

        app.Do("tap btnNext", "tap btnOptionA", "tap btnOptionC"); // a wrong pair
        screen = Screen;
        // Both wrong picks turn red and both correct options turn green, so the reveal shows every
        // correct answer, not just one.
        Assert.Contains("imgAnswer: ic_wrong", screen);
        Assert.Contains("imgA: circle_wrong\n      btnOptionA: Shark  #D32F2F", screen);
        Assert.Contains("imgB: circle_correct\n      btnOptionB: Whale  #2E7D32", screen);
        Assert.Contains("imgC: circle_wrong\n      btnOptionC: Penguin  #D32F2F", screen);
        Assert.Contains("imgD: circle_correct\n      btnOptionD: Bat  #2E7D32", screen);

        app.Do("tap btnNext", "tap btnOptionA"); // the answer is H
        screen = Screen;
        // With a single answer, one tap grades, and the correct option H turns green even though
        // it is the last of eight.
        Assert.Contains("imgA: circle_wrong\n      btnOptionA: Talc  #D32F2F", screen);
        Assert.Contains("imgH: circle_correct\n      btnOptionH: Diamond  #2E7D32", screen);
    }

    [Fact]
    public void ImagesStandWhereTheirMarkersStandScaledToFitTheScreen()
    {
        using var _ = app.Bank(b =>
        {
            var question = b.AddCategory(9, "Images", 204);
            question["q"] = "Is the bar <image=0> taller & \"wide\"?";
            question["images"]!.AsArray().Add(new JsonObject { ["tag"] = "Q", ["data"] = TallPng });
        });
        // The marker is replaced in place by the image, and the 400×1000 PNG is scaled by about
        // 1.536 to 614×1536, keeping its proportions; the ampersand and quotes come out as
        // written.
        Assert.Contains("txtQuestion: Is the bar [image 614×1536] taller & \"wide\"?", app.Exam(3));
        app.Do("tap btnOptionA", "tap btnOptionB", "tap btnOptionD");
        Assert.Contains("txtExplanation: One quarter is one of four equal parts:\n        [image 864×432]\n        0.25,", Screen);
    }

    [Fact]
    public void WithoutServerRetryFetchesTheQuestionsOnceTheServerAnswers()
    {
        app.OpenMain();
        using (app.NoServer())
        {
            app.Do("item listview 2");
            // While the service is unreachable, picking a category ends on the retry layout with
            // no content.
            Assert.DoesNotContain("layoutContent", app.WaitFor("layoutRetry", 30));
        }
        app.Do("tap layoutRetry");
        app.WaitFor("txtItemNo: 1 of 3", 10);
    }

    [Fact]
    public void CancellingAsksFirstAndYesReturnsToTheMainScreen()
    {
        app.Exam(2);
        // Back asks for confirmation instead of leaving; No returns to the same item, and Home
        // later asks the same question.
        app.Do("back");
        var dialog = Screen;
        Assert.Contains("Title: Unfinished Exam", dialog);
        Assert.Contains("Message: Are you sure you want to cancel current exam?", dialog);
        app.Do("tap No");
        Assert.Contains("txtItemNo: 1 of 3", Screen);
        app.Do("home");
        Assert.Contains("Title: Unfinished Exam", Screen);
        app.Do("tap Yes");
        Assert.StartsWith("== MainActivity", Screen);
    }
}

public class AnswerMaskTests
{
    /// <summary>
    /// Bit i of z marks option i: 13 is 1 + 4 + 8, so A, C and D are correct and counted as 3; 2 is
    /// B alone, and 128 is H alone.
    /// </summary>
    [Theory]
    [InlineData(2, "01000000", 1)]
    [InlineData(13, "10110000", 3)]
    [InlineData(128, "00000001", 1)]
    public void TheMaskMarksTheCorrectOptionsAndCountsThem(int z, string pattern, int count)
    {
        var question = JsonConvert.DeserializeObject<Question>($"{{\"z\":{z}}}")!;
        Assert.Equal(pattern, string.Concat(question.AnswerPattern.Select(p => p ? '1' : '0')));
        Assert.Equal(count, question.AnswerCount);
    }
}

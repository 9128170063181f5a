/*
 * Tests the main screen through the shared app fixture. Each test opens MainActivity, sends user
 * commands with Do and checks the screen text. Bank and NoServer change the question bank or the
 * server address for a while and undo that on dispose. The last test calls RestService directly
 * against the same bank.
 */
using Mobile_Reviewer.Data;
using Xunit;

namespace Mobile_Reviewer.Tests;

[Collection("app")]
public class MainScreenTests(AppFixture app)
{
    /// <summary>
    /// Read again on each use, so each access gives the screen as it is at that moment.
    /// </summary>
    private static string Screen => StandIn.Device.Screen();

    [Fact]
    public void ListsTheCategoriesWithTheirNamesAndIcons()
    {
        // Rows 0 to 2 are the row numbers that Exam taps, and each row has its own icon size.
        Assert.Contains("""
                  [0]
                    img_Icon: [bitmap 48×48]
                    txt_Name: General Science
                  [1]
                    img_Icon: [bitmap 32×32]
                    txt_Name: Mathematics
                  [2]
                    img_Icon: [bitmap 40×40]
                    txt_Name: History
            """, app.OpenMain());
    }

    [Fact]
    public void TheSliderSetsTheLabelAndTheNumberOfQuestionsAsked()
    {
        // Category 9 becomes row 3 and gets twelve copied questions, more than the final slider
        // value of 10, so "1 of 10" shows that the slider caps the exam.
        using var _ = app.Bank(b => b.AddCategory(9, "Mixed", 101, 102, 103, 104, 105, 106, 201, 202, 203, 204, 301, 302));
        app.OpenMain();
        app.Do("slide layout_slider 25");
        Assert.Contains("txt_items: Maximum of 25 Questions", Screen);
        app.Do("slide layout_slider 10");
        Assert.Contains("txt_items: Maximum of 10 Questions", Screen);
        app.Do("item listview 3");
        app.WaitFor("txtItemNo: 1 of 10", 10);
    }

    [Fact]
    public void PullingRefreshesTheListOnlyWhileItsFirstRowShows()
    {
        app.OpenMain();
        using (app.Bank(b => b.AddCategory(9, "Geography")))
        {
            app.Do("pull layout_refresh");
            app.WaitFor("txt_Name: Geography");
        }
        // The bank is restored by now, so a refresh would remove Geography. Scrolled to row 1, the
        // pull must do nothing and the old list stays.
        app.Do("scroll listview 1", "pull layout_refresh", "wait 1000");
        Assert.Contains("txt_Name: Geography", Screen);
    }

    [Fact]
    public void WithoutServerTheRetryPanelShowsAndLoadsTheListOnceTheServerAnswers()
    {
        app.OpenMain();
        using (app.NoServer())
        {
            app.Do("pull layout_refresh");
            // Waits up to 30 for the retry panel, which replaces the list instead of appearing
            // beside it.
            Assert.DoesNotContain("listview", app.WaitFor("layout_retry", 30));
        }
        app.Do("tap layout_retry");
        app.WaitFor("txt_Name: History");
    }

    [Fact]
    public void ExitAsksForConfirmationAndNoKeepsTheApp()
    {
        app.OpenMain();
        app.Do("menu settings_menu_exit");
        var dialog = Screen;
        Assert.Contains("Title: Confirmation", dialog);
        Assert.Contains("Message: Are you sure you want to exit?", dialog);
        app.Do("tap No"); // never "Yes": it ends the test host
        Assert.StartsWith("== MainActivity", Screen);
    }

    [Fact]
    public void ANewerVersionInTheBankAsksForAnUpdateAndTheSameVersionDoesNot()
    {
        using (app.Bank(b => b["metadata"]!["version_no"] = "2"))
        {
            // The bank normally holds version 1, as the RestService test reads, so 2 counts as
            // newer.
            app.Start(typeof(MainActivity));
            Assert.Contains("btn_OK: Update Now!", app.WaitFor("txt_Title: A better version of Mobile Reviewer is here!"));
        } // never tap "Update Now!": it ends the test host
        app.OpenMain();
        // With the bank back at version 1, the main screen is still shown a second later, so no
        // dialog has appeared.
        app.Do("wait 1000");
        Assert.StartsWith("== MainActivity", Screen);
    }

    [Fact]
    public async Task RestServiceGivesNullForAnErrorAnswerAndForNoServer()
    {
        var rest = new RestService();
        Assert.Equal("1", (await rest.GetMetadata(4, "version_no")).ResponseData.Value);
        // An unknown metadata name, an unknown application and an unreachable server each give
        // null.
        Assert.Null(await rest.GetMetadata(4, "no_such_name"));
        Assert.Null(await rest.GetCategories(5)); // the bank has no application 5
        Assert.Null(await rest.GetQuestions(5, 1, 10));
        using (app.NoServer()) Assert.Null(await rest.GetCategories(4));
    }
}

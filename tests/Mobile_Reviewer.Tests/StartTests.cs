/*
 * Starts at the splash screen and waits up to 10 for the main screen with its default 15-question
 * label and an ad. It then checks that back does not return to the splash.
 */
using Xunit;

namespace Mobile_Reviewer.Tests;

[Collection("app")]
public class StartTests(AppFixture app)
{
    [Fact]
    public void SplashOpensTheMainScreenAfterItsDelay()
    {
        app.Start(typeof(SplashActivity));
        Assert.StartsWith("== SplashActivity", StandIn.Device.Screen());
        var screen = app.WaitFor("== MainActivity: Mobile Reviewer", 10);
        Assert.Contains("Maximum of 15 Questions", screen);
        Assert.Contains("[ad]", screen);
        app.Do("back");
        Assert.StartsWith("== MainActivity", StandIn.Device.Screen());
    }
}

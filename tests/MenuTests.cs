/*
 * Checks the main menu by feeding text commands to the game through Play's Run, then reading scene
 * objects, component fields and captured console output. Play's constructor redirects the console
 * and reboots the game before each test, so no state carries over.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void TheARSceneLoadsInTheBackgroundButStaysInactive()
    {
        Run("wait 100");
        Assert.Null(GameObject.Find("ARCamera"));
    }

    [Fact]
    public void LetsGoEasesTheButtonsOutAndTheTextInThenShowsTheARScene()
    {
        var menu = GameObject.Find("Canvas").GetComponent<MainMenu>();
        Run("letsgo", "wait 5");
        // A fifth of the time in, easeInOutCirc has covered about 4% of the way.
        Assert.Equal(-951.1f, menu.loadingText.anchoredPosition.x, 0.1f);
        // At 24 ticks after the click the AR camera is still absent; by 34 ticks both panels have
        // reached their end positions and the camera exists.
        Run("wait 19");
        Assert.Null(GameObject.Find("ARCamera"));
        Run("wait 10");
        Assert.Equal(new Vector2(171, 274), menu.loadingText.anchoredPosition);
        Assert.Equal(new Vector2(1000, 335), menu.letsGoButton.anchoredPosition);
        Assert.NotNull(GameObject.Find("ARCamera"));
    }

    [Fact]
    public void BackClosesHelpFirstThenQuits()
    {
        var help = GameObject.Find("Canvas").GetComponent<HelpWindow>();
        Run("help");
        Assert.True(help.helpPanel.activeSelf);
        Assert.False(help.mainMenuPanel.activeSelf);
        Run("back");
        Assert.False(help.helpPanel.activeSelf);
        Assert.True(help.mainMenuPanel.activeSelf);
        // The first back only swaps the panels back, so the player has not quit yet.
        Assert.False(Player.quit);
        Run("back");
        Assert.True(Player.quit);
    }

    [Fact]
    public void PrivacyHandsThePolicyAddressToTheDevice()
    {
        Run("privacy");
        // Play points Console at output, so the device call is checked through the line it prints.
        Assert.Contains("Opening http://tattoos-app.example/android_privacy_policy.htm", output.ToString());
    }

    [Fact]
    public void SoundPlaysTheNthClip()
    {
        Run("sound 1");
        Assert.Contains("Playing whoosh", output.ToString());
    }
}

using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void LetsGoEasesTheButtonsOutAndTheTextInThenShowsTheARScene()
    {
        var menu = GameObject.Find("Canvas").GetComponent<MainMenu>();
        Run("letsgo", "wait 5");
        // A fifth of the time in, easeInOutCirc has covered about 4% of the way.
        Assert.Equal(-951.1f, menu.loadingText.anchoredPosition.x, 0.1f);
        Run("wait 19");
        Assert.Null(GameObject.Find("ARCamera"));
        Run("wait 10");
        Assert.Equal(new Vector2(171, 274), menu.loadingText.anchoredPosition);
        Assert.Equal(new Vector2(1000, 335), menu.letsGoButton.anchoredPosition);
        Assert.Equal(new Vector2(1000, 167.5f), menu.helpButton.anchoredPosition);
        Assert.NotNull(GameObject.Find("ARCamera"));
    }
}

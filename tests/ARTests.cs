using UnityEngine;
using Xunit;

public class ARTests : Play
{
    readonly FreestyleMode freestyle;

    public ARTests()
    {
        Run("letsgo", "wait 40");
        freestyle = GameObject.Find("Canvas").GetComponent<FreestyleMode>();
    }

    [Fact]
    public void AFoundDesignOffersItsModelAndALostOneTakesTheOfferBack()
    {
        Run("see LeftDog");
        Assert.Equal("LeftDog", freestyle.detectedObject.tag);
        Assert.True(freestyle.goFreestyleModeButton.IsActive());
        Assert.False(freestyle.catchFocus.activeSelf);
        Run("lose LeftDog");
        Assert.False(freestyle.goFreestyleModeButton.IsActive());
        Assert.True(freestyle.catchFocus.activeSelf);
    }
}

/*
 * Tests the AR scene through the example host. Each test starts from a freshly built AR scene
 * returned by EnterARScene, drives it with Run commands or direct calls, and checks object state
 * together with the console text gathered in output, where the stubs print sounds and Android
 * calls.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ARTests : Play
{
    readonly FreestyleMode freestyle;

    public ARTests() => freestyle = EnterARScene();

    [Fact]
    public void StartSetsTheInstanceLogsTheTimeAndHidesTheFreestyleButtons()
    {
        Assert.Same(freestyle.GetComponent<ARWindow>(), ARWindow.instance);
        // A date and time joined by an underscore, which the AR window logs when it starts.
        Assert.Matches(@"\d{4}-\d\d-\d\d_\d\d:\d\d:\d\d", output.ToString());
        Assert.False(freestyle.goFreestyleModeButton.IsActive());
        Assert.False(freestyle.exitFreestyleModeButton.IsActive());
        Assert.False(freestyle.resetObjectPositionButton.IsActive());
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

    [Fact]
    public void APictureSwapsTheUIForSnapCanvasWhileAPngOfTheScreenIsSavedAndScanned()
    {
        var window = ARWindow.instance;
        window.TakePicture();
        Assert.False(window.GetComponent<Canvas>().enabled);
        Assert.True(window.snapCanvas.activeSelf);
        // After one frame the capture has finished and the normal UI is back.
        Player.Frame();
        Assert.True(window.GetComponent<Canvas>().enabled);
        Assert.False(window.snapCanvas.activeSelf);
        Assert.Contains("Playing shutter", output.ToString());
        // The saved file's path is read from the scanFile call that the Android bridge stub
        // prints.
        string path = Regex.Match(output.ToString(), @"scanFile\((/storage/emulated/0/Pictures/YourLiveTattoos/Screenshot[\d_-]+\.png)\)").Groups[1].Value;
        var png = File.ReadAllBytes(path);
        // In a PNG, the width is stored big-endian at byte 16 and the height at byte 20 of the
        // IHDR chunk.
        Assert.Equal(Screen.width, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
        Assert.Equal(Screen.height, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
        // Two more pictures taken in consecutive frames must still get different file names.
        Run("picture", "picture");
        var scans = Regex.Matches(output.ToString(), @"scanFile\(.+\)");
        Assert.NotEqual(scans[1].Value, scans[2].Value);
    }

    [Fact]
    public void APictureThatCannotBeSavedStillBringsTheUIBack()
    {
        const string folder = "/storage/emulated/0/Pictures/YourLiveTattoos";
        // The folder is swapped for a plain file of the same name so the save has to fail, and the
        // finally block restores the folder even when an assertion throws.
        Directory.CreateDirectory(folder);
        Directory.Move(folder, folder + ".kept");
        File.WriteAllText(folder, "");
        try
        {
            Run("picture");
            Assert.True(ARWindow.instance.GetComponent<Canvas>().enabled);
            Assert.False(ARWindow.instance.snapCanvas.activeSelf);
            Assert.Contains("Screenshot failed", output.ToString());
        }
        finally
        {
            File.Delete(folder);
            Directory.Move(folder + ".kept", folder);
        }
    }

    [Fact]
    public void TheMenuButtonLoadsTheMainMenu()
    {
        Run("menu");
        Assert.NotNull(GameObject.Find("Canvas").GetComponent<MainMenu>());
    }
}

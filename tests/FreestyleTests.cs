/*
 * Tests freestyle mode: each test enters the AR scene, reports the LeftDog design as seen and taps
 * "go", then checks the copy in the container, the buttons, the tracker and the camera orbit.
 * CameraPosition and Radius measure the orbit after drag and pinch commands, and most tests end
 * with "exit" or "back" commands.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Vuforia;
using Xunit;

public class FreestyleTests : Play
{
    readonly FreestyleMode freestyle;
    readonly ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();

    public FreestyleTests()
    {
        freestyle = EnterARScene();
        // Every test therefore starts in freestyle mode, with the LeftDog copy shown.
        Run("see LeftDog", "go");
    }

    /// <summary>
    /// The freestyle copy is the container's first child.
    /// </summary>
    GameObject Copy => freestyle.freestyleContainer.transform.GetChild(0).gameObject;

    /// <summary>
    /// The camera's distance from the origin.
    /// </summary>
    static float Radius => MathF.Sqrt(CameraPosition.x * CameraPosition.x + CameraPosition.y * CameraPosition.y + CameraPosition.z * CameraPosition.z);

    [Fact]
    public void StartStopsTrackingAndShowsAnAnimatedCopyToOrbit()
    {
        Assert.False(tracker.IsActive);
        Assert.False(freestyle.goFreestyleModeButton.IsActive());
        Assert.False(freestyle.goToMenuButton.IsActive());
        Assert.True(freestyle.exitFreestyleModeButton.IsActive());
        Assert.True(freestyle.resetObjectPositionButton.IsActive());
        Assert.Contains("LeftDogModel(Clone) animator: active = True", output.ToString());
        Assert.NotNull(Copy.GetComponent<RotateObject>());
    }

    [Theory]
    [InlineData("Hearth", 0, 0, 0, -90, 180, 0, 50)]
    [InlineData("LeftAeroPlane", 0, 0, -20, 90, 0, 0, 80)]
    [InlineData("LeftAligment", 25, 0, 0, 0, -90, -90, 10)]
    [InlineData("LeftDog", 0, 0, -30, -90, 0, 180, 2)]
    [InlineData("RightDog", 0, 0, -30, -90, 0, 180, 2)]
    [InlineData("Unlisted", 0, 0, 0, 0, 0, 0, 1)]
    public void TheCopyIsPosedForItsTag(string tag, float x, float y, float z, float pitch, float yaw, float roll, float scale)
    {
        Run("exit");
        // The copy takes its tag from the original model, so retagging the original before
        // entering again selects that row's pose.
        GameObject.Find("LeftDogModel").tag = tag;
        Run("see LeftDog", "go");
        Assert.Equal(new Vector3(x, y, z), Copy.transform.localPosition);
        Assert.Equal(new Vector3(pitch, yaw, roll), Copy.transform.localEulerAngles);
        Assert.Equal(new Vector3(scale, scale, scale), Copy.transform.localScale);
    }

    [Fact]
    public void TheTutorialShowsOnTheFirstEntryOnly()
    {
        Assert.True(freestyle.freestyleTutorialWindow.isHelpWindow);
        // "back" closes the tutorial, and entering a second time must not open it again.
        Run("back", "exit", "see LeftDog", "go");
        Assert.False(freestyle.freestyleTutorialWindow.isHelpWindow);
    }

    [Fact]
    public void OneFingerOrbitsTheCameraAndTwoFingersZoom()
    {
        // A 100-pixel drag ends with the camera 300 units from the origin at a polar angle of 1
        // radian, so y is 300·cos 1 ≈ 162.1. Spreading the fingers 100 pixels further apart then
        // cuts the radius from 300 to 200.
        Run("drag 0 -100");
        Assert.Equal(300 * MathF.Cos(1f), CameraPosition.y, 0.1f);
        Assert.Equal(300, Radius, 0.1f);
        Run("pinch 100");
        Assert.Equal(200, Radius, 0.1f);
    }

    [Fact]
    public void OrbitAndZoomStayInTheirBounds()
    {
        // The angle stays between 0.1 and 1.5 radians, and the radius stays between 150 and 1500.
        // At one unit of radius per pixel, as the test above shows, moving the fingers 1590 pixels
        // together from 150 would reach 1740, which is held at 1500.
        Run("drag 0 -1000");
        Assert.Equal(300 * MathF.Cos(0.1f), CameraPosition.y, 0.1f);
        Run("drag 0 1000");
        Assert.Equal(300 * MathF.Cos(1.5f), CameraPosition.y, 0.1f);
        Run("pinch 1000");
        Assert.Equal(150, Radius, 0.1f);
        Run("pinch -1590");
        Assert.Equal(1500, Radius, 0.1f);
    }

    [Fact]
    public void NoOrbitWhileAUIElementIsSelectedNorFromTheFingerLeftAfterAPinch()
    {
        var start = CameraPosition;
        // While a UI element is selected, a drag must not orbit.
        EventSystem.current.currentSelectedGameObject = freestyle.exitFreestyleModeButton.gameObject;
        Run("drag 100 100");
        Assert.Equal(start, CameraPosition);
        EventSystem.current.currentSelectedGameObject = null;
        // A first finger goes down, a second joins, and in the third frame the only finger left
        // moves; that leftover finger must not orbit.
        Game.Frame(Game.Finger(TouchPhase.Began, 500, 500));
        Game.Frame(Game.Finger(TouchPhase.Moved, 500, 500), Game.Finger(TouchPhase.Began, 600, 600));
        Game.Frame(Game.Finger(TouchPhase.Moved, 600, 700, 100, 200));
        Assert.Equal(start, CameraPosition);
    }

    [Fact]
    public void ResetReplacesTheCopyWhichPutsTheCameraBackOnItsStartingOrbit()
    {
        var start = CameraPosition;
        var copy = Copy;
        // After an orbit and a zoom, "reset" swaps in a new copy and returns the camera to where
        // it began.
        Run("drag 100 100", "pinch 100", "reset");
        Assert.NotSame(copy, Copy);
        Assert.Equal(start, CameraPosition);
    }

    [Fact]
    public void ExitDestroysTheCopyRestartsTrackingAndBringsTheSceneBack()
    {
        var copy = Copy;
        Run("exit");
        // Destroy takes the copy out of the object list, so it counts as inactive.
        Assert.False(copy.activeInHierarchy);
        Assert.Null(freestyle.detectedObject);
        Assert.True(tracker.IsActive);
        Assert.True(freestyle.goToMenuButton.IsActive());
        Assert.True(freestyle.catchFocus.activeSelf);
        Assert.False(freestyle.exitFreestyleModeButton.IsActive());
        Assert.False(freestyle.resetObjectPositionButton.IsActive());
        Assert.Equal(new Vector3(0, 0, 0), CameraPosition);
    }

    [Fact]
    public void BackClosesTheTutorialThenEndsFreestyleThenReturnsToTheMenu()
    {
        // Each "back" undoes one level: the tutorial closes first, then freestyle mode ends and
        // the AR camera is still there, and the third loads the main menu.
        Run("back");
        Assert.False(freestyle.freestyleTutorialWindow.isHelpWindow);
        Assert.True(FreestyleMode.isFreestyleMode);
        Run("back");
        Assert.False(FreestyleMode.isFreestyleMode);
        Assert.NotNull(GameObject.Find("ARCamera"));
        Run("back");
        Assert.NotNull(GameObject.Find("Canvas").GetComponent<MainMenu>());
    }

    [Fact]
    public void TrackingChangesNothingInFreestyleMode()
    {
        // Freestyle mode stopped the tracker, which would drop these reports. Restarting it by
        // hand makes the reports reach the handler, which must still ignore them.
        tracker.Start();
        Run("see Hearth", "lose LeftDog");
        Assert.Equal("LeftDog", freestyle.detectedObject.tag);
        Assert.False(freestyle.goFreestyleModeButton.IsActive());
        Assert.False(freestyle.catchFocus.activeSelf);
    }
}

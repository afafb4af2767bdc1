// The start: does Unity's part for the scripts in src/. It builds the two scenes, loads scene 1 and
// plays what the player does, one command a line from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Game is the host side of the example: it registers the two scene builders with Player, maps each
/// command word to a button and its action, keeps each design's image target by tag, and turns
/// every input line into simulated touches, key presses, tracking reports or taps, followed by
/// frames.
/// </summary>
public static class Game
{
    /// <summary>
    /// Each scene builder clears this table and refills it, so a command word only reaches buttons
    /// of the scene now built; a later Tap with the same word replaces the earlier entry.
    /// </summary>
    static Dictionary<string, (Button button, Action action)> taps = new Dictionary<string, (Button, Action)>();
    /// <summary>
    /// Not cleared between scenes; each ARScene build overwrites the five entries by tag.
    /// </summary>
    static Dictionary<string, TrackableBehaviour> targets = new Dictionary<string, TrackableBehaviour>();
    static AudioManager audioManager;

    public static void Main()
    {
        Boot();
        // Stops at the end of input or when Application.Quit sets Player.quit; the camera line is
        // printed only while a MainCamera exists, which here means the AR scene.
        for (string line; !Player.quit && (line = Console.ReadLine()) != null;)
        {
            Run(line);
            if (Camera.main != null)
                Console.WriteLine("camera " + Camera.main.transform.position);
        }
    }

    public static void Boot()
    {
        // Index 0 has no builder, so only build indices 1 (main menu) and 2 (AR) can be loaded.
        Player.Reset(new Action[] { null, MainMenuScene, ARScene });
        // LoadScene only records the index, and the scene is built at the end of a frame. With
        // "wait 2", the loop runs one frame, whose end builds scene 1, and Run's closing frame
        // then gives the new objects their Start and first Update.
        SceneManager.LoadScene(1);
        Run("wait 2");
    }

    // Plays one command, then at least one frame.
    public static void Run(string line)
    {
        // RemoveEmptyEntries keeps repeated spaces from making empty words. A blank line gives no
        // words, so FirstOrDefault is null and it falls to the default case, which prints the
        // no-button message.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parses the word at index i; a command that lacks that word throws.
        float Number(int i) => float.Parse(words[i]);
        switch (words.FirstOrDefault())
        {
            case "back":
                // The key lives for one frame only, because Player.Frame clears the input at its
                // end.
                Input.keysDown.Add(KeyCode.Escape);
                break;
            case "wait":
                // Runs n-1 frames here, and the frame after the switch brings the total to n;
                // "wait 0" and "wait 1" both give one frame.
                for (int i = 1; i < Number(1); i++)
                    Player.Frame();
                break;
            case "sound":
                audioManager.PlaySound((int)Number(1));
                break;
            case "drag":
                // Starts at the screen centre (540, 960) and moves in three equal steps. For "drag
                // 0 -100", each Moved touch has a delta of (0, -33.3), and the finger ends at
                // (540, 860); counting the closing frame, the command takes six frames.
                float dx = Number(1) / 3, dy = Number(2) / 3;
                Frame(Finger(TouchPhase.Began, 540, 960));
                for (int i = 1; i <= 3; i++)
                    Frame(Finger(TouchPhase.Moved, 540 + dx * i, 960 + dy * i, dx, dy));
                Frame(Finger(TouchPhase.Ended, 540 + dx * 3, 960 + dy * 3));
                break;
            case "pinch":
                // The two fingers start near the top and bottom edges, 1600 pixels apart, and each
                // moves away by half of n, so their distance grows by n. For "pinch 100", the
                // distance goes from 1600 to 1700; a negative n brings them together.
                float half = Number(1) / 2;
                Frame(Finger(TouchPhase.Began, 540, 160), Finger(TouchPhase.Began, 540, 1760));
                Frame(Finger(TouchPhase.Moved, 540, 160 - half, 0, -half), Finger(TouchPhase.Moved, 540, 1760 + half, 0, half));
                Frame(Finger(TouchPhase.Ended, 540, 160 - half), Finger(TouchPhase.Ended, 540, 1760 + half));
                break;
            case "see":
            case "lose":
                // An unknown tag finds no target, and the report is skipped.
                targets.GetValueOrDefault(words[1])?.Report(words[0] == "see" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NO_POSE);
                break;
            default:
                // A tap runs only while its button is active and enabled in the hierarchy, so a
                // hidden button answers like a missing one.
                if (taps.TryGetValue(words.FirstOrDefault() ?? "", out var tap) && tap.button.IsActive())
                    tap.action();
                else
                    Console.WriteLine("(no such button shown)");
                break;
        }
        // Every command, taps included, advances at least one frame, so the Updates run and any
        // scene load it started takes effect.
        Player.Frame();
    }

    public static void Frame(params Touch[] touches)
    {
        // The touches are seen by this frame's Updates, and Player.Frame clears them at its end.
        Input.touches.AddRange(touches);
        Player.Frame();
    }

    /// <summary>
    /// fingerId stays 0 for every finger; only the order in Input.touches tells the fingers apart.
    /// </summary>
    public static Touch Finger(TouchPhase phase, float x, float y, float dx = 0, float dy = 0) =>
        new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) };

    static GameObject Child(string name, GameObject parent, params Type[] types)
    {
        var child = new GameObject(name, types);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Passing RectTransform makes it the object's transform. x and y set the starting anchored
    /// position, for example -1000 for LoadingText.
    /// </summary>
    static RectTransform Sliding(string name, GameObject parent, float x, float y)
    {
        var element = Child(name, parent, typeof(RectTransform), typeof(MoveGUIElement)).GetComponent<RectTransform>();
        element.anchoredPosition = new Vector2(x, y);
        return element;
    }

    /// <summary>
    /// Returns the new button, so a builder can also store it in a field of the component it
    /// drives.
    /// </summary>
    static Button Tap(string command, GameObject button, Action action)
    {
        taps[command] = (button.AddComponent<Button>(), action);
        return taps[command].button;
    }

    static void MainMenuScene()
    {
        // Wipes the previous scene's commands before this scene's buttons are registered.
        taps.Clear();
        new GameObject("EventSystem", typeof(EventSystem));
        var canvas = new GameObject("Canvas", typeof(Canvas), typeof(MainMenu), typeof(HelpWindow), typeof(ButtonHandler));
        var help = canvas.GetComponent<HelpWindow>();
        help.mainMenuPanel = Child("MenuPanel", canvas);
        help.helpPanel = Child("HelpPanel", canvas);
        help.helpPanel.SetActive(false);
        var menu = canvas.GetComponent<MainMenu>();
        menu.helpWindow = help;
        // At the fixed frame time of 1/60 s, 0.5 s spans 30 frames.
        menu.animationTime = 0.5f;
        menu.letsGoButton = Sliding("LetsGoButton", help.mainMenuPanel, 0, 335);
        menu.helpButton = Sliding("HelpButton", help.mainMenuPanel, 0, 167.5f);
        menu.loadingText = Sliding("LoadingText", canvas, -1000, 274);
        Tap("letsgo", menu.letsGoButton.gameObject, menu.LetsGoButton);
        Tap("help", menu.helpButton.gameObject, help.ShowHelpWindow);
        Tap("privacy", Child("PrivacyButton", help.mainMenuPanel), canvas.GetComponent<ButtonHandler>().OpenPrivacy);
        audioManager = new GameObject("Audio", typeof(AudioSource), typeof(AudioManager)).GetComponent<AudioManager>();
        audioManager.sounds = new List<AudioClip> { new AudioClip { name = "click" }, new AudioClip { name = "whoosh" } };
    }

    static void ARScene()
    {
        taps.Clear();
        new GameObject("EventSystem", typeof(EventSystem));
        // The MainCamera tag is what lets Camera.main find this object, and Main prints its
        // position after each command.
        new GameObject("ARCamera", typeof(Camera)) { tag = "MainCamera" };
        var canvas = new GameObject("Canvas", typeof(Canvas), typeof(AudioSource), typeof(ARWindow), typeof(FreestyleMode));
        canvas.GetComponent<AudioSource>().clip = new AudioClip { name = "shutter" };
        var window = canvas.GetComponent<ARWindow>();
        window.snapCanvas = new GameObject("SnapCanvas", typeof(Canvas));
        window.snapCanvas.SetActive(false);
        var freestyle = canvas.GetComponent<FreestyleMode>();
        freestyle.mainCanvas = canvas;
        // Made as a root object, outside the canvas.
        freestyle.freestyleContainer = new GameObject("Container");
        freestyle.catchFocus = Child("CatchFocus", canvas);
        var panel = Child("Panel", canvas);
        freestyle.goFreestyleModeButton = Tap("go", Child("GoButton", panel), freestyle.StartFreestyleMode);
        freestyle.exitFreestyleModeButton = Tap("exit", Child("ExitButton", panel), freestyle.EndFreestyleMode);
        freestyle.resetObjectPositionButton = Tap("reset", Child("ResetButton", panel), freestyle.ResetDetectedObject);
        freestyle.goToMenuButton = Tap("menu", Child("MenuButton", panel), window.GoBackToMainMenu);
        Tap("picture", Child("PictureButton", panel), window.TakePicture);
        freestyle.freestyleTutorialWindow = Child("Tutorial", canvas, typeof(HelpWindow)).GetComponent<HelpWindow>();
        freestyle.freestyleTutorialWindow.mainMenuPanel = Child("TutorialHint", canvas);
        freestyle.freestyleTutorialWindow.helpPanel = Child("TutorialPanel", canvas);
        freestyle.freestyleTutorialWindow.helpPanel.SetActive(false);
        foreach (var tag in new[] { "Hearth", "LeftAeroPlane", "LeftAligment", "LeftDog", "RightDog" })
        {
            // Links each target's handler to FreestyleMode. The tagged model with an Animator is
            // created as the target's child, which is the object the handler reads as GetChild(0).
            targets[tag] = new GameObject(tag + "Target", typeof(TrackableBehaviour), typeof(TrackableEventHandler)).GetComponent<TrackableBehaviour>();
            targets[tag].GetComponent<TrackableEventHandler>().freestyleMode = freestyle;
            Child(tag + "Model", targets[tag].gameObject, typeof(Animator)).tag = tag;
        }
    }
}

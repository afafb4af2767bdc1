/*
 * Lets the user leave marker tracking and inspect the detected object freely. Starting stops
 * Vuforia's ObjectTracker, clones detectedObject into freestyleContainer with per-tag placement,
 * and attaches RotateObject so touches orbit the camera. Ending destroys the clone, clears
 * detectedObject, restarts tracking and resets the main camera. The static isFreestyleMode flag
 * and the tutorial window's state decide what Escape does.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class FreestyleMode : MonoBehaviour {
    /// <summary>
    /// Static, so it is shared by every instance and other scripts can read it without a reference.
    /// </summary>
    public static bool isFreestyleMode;
    public Button goFreestyleModeButton;
    public Button exitFreestyleModeButton;
    public Button goToMenuButton;
    public Button resetObjectPositionButton;
    public HelpWindow freestyleTutorialWindow;
    /// <summary>
    /// The template to clone; it must be set before StartFreestyleMode, and EndFreestyleMode clears
    /// it.
    /// </summary>
    public GameObject detectedObject;
    public GameObject mainCanvas;
    public GameObject catchFocus;
    private GameObject instantiatedObject;
    public GameObject freestyleContainer;
    public float objectDistanceFromCamera;

    // Use this for initialization
    void Start () {
        // Both button sets start hidden; the Go button appears only through
        // ShowGoFreestyleModeButton.
        HideGoFreestyleModeButton();
        HideExitFreestyleModeButton();
    }

    public void StartFreestyleMode()
    {
        Debug.Log("Starting Freestyle Mode");
        isFreestyleMode = true;
        // Tracking stays paused for the whole mode; EndFreestyleMode starts it again.
        TrackerManager.Instance.GetTracker<ObjectTracker>().Stop();
        HideGoFreestyleModeButton();
        ShowExitFreestyleModeButton();
        goToMenuButton.gameObject.SetActive(false);
        InstantiateObjectToCamera();
        // The PlayerPrefs key marks the tutorial as seen, so it appears only on the first start
        // across app runs; Save writes the key at once.
        if (PlayerPrefs.HasKey("FreestyleHelp"))
            return;

        freestyleTutorialWindow.ShowHelpWindow();
        PlayerPrefs.SetInt("FreestyleHelp", 1);
        PlayerPrefs.Save();
    }
    void InstantiateObjectToCamera()
    {
        Debug.Log("Instantiate detected object");
        // Parenting to freestyleContainer and zeroing localPosition puts the clone at the
        // container's origin before any tag-specific offset.
        instantiatedObject = Instantiate(detectedObject, freestyleContainer.transform);
        instantiatedObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        instantiatedObject.SetActive(true);
        // The tag picks a hand-set scale, rotation and offset; for example, LeftDog ends at local
        // z -30 with scale 2. Any other tag keeps the transform values cloned from detectedObject.
        switch (instantiatedObject.tag)
        {
            case "Hearth":
                instantiatedObject.transform.localScale = new Vector3(50f, 50f, 50f);
                instantiatedObject.transform.localEulerAngles = new Vector3(-90f, 180f, 0f);
                break;
            case "LeftAeroPlane":
                instantiatedObject.transform.localPosition = new Vector3(instantiatedObject.transform.localPosition.x, instantiatedObject.transform.localPosition.y, instantiatedObject.transform.localPosition.z - 20f);
                instantiatedObject.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                instantiatedObject.transform.localScale = new Vector3(80f, 80f, 80f);
                break;
            case "LeftAligment":
                instantiatedObject.transform.localScale = new Vector3(10f, 10f, 10f);
                instantiatedObject.transform.localEulerAngles = new Vector3(0f, -90f, -90f);
                instantiatedObject.transform.localPosition = new Vector3(instantiatedObject.transform.localPosition.x + 25f, instantiatedObject.transform.localPosition.y, instantiatedObject.transform.localPosition.z);
                break;
            case "LeftDog":
                instantiatedObject.transform.localScale = new Vector3(2f, 2f, 2f);
                instantiatedObject.transform.localPosition = new Vector3(instantiatedObject.transform.localPosition.x, instantiatedObject.transform.localPosition.y, instantiatedObject.transform.localPosition.z - 30f);
                instantiatedObject.transform.localEulerAngles = new Vector3(-90f, 0f, 180f);
                break;
            case "RightDog":
                instantiatedObject.transform.localScale = new Vector3(2f, 2f, 2f);
                instantiatedObject.transform.localPosition = new Vector3(instantiatedObject.transform.localPosition.x, instantiatedObject.transform.localPosition.y, instantiatedObject.transform.localPosition.z - 30f);
                instantiatedObject.transform.localEulerAngles = new Vector3(-90f, 0f, 180f);
                break;

        }
        // The clone is expected to carry an Animator. The added RotateObject then takes over
        // positioning of the main camera.
        instantiatedObject.GetComponent<Animator>().SetBool("active", true);
        instantiatedObject.AddComponent<RotateObject>();
    }
    public void EndFreestyleMode()
    {
        Debug.Log("Ending Freestyle Mode");
        // Destroying the clone also removes its RotateObject, so the camera is no longer steered;
        // Destroy takes effect at the end of the frame.
        Destroy(instantiatedObject);
        // Cleared, so another session needs detectedObject assigned again.
        detectedObject = null;
        goToMenuButton.gameObject.SetActive(true);
        isFreestyleMode = false;
        HideExitFreestyleModeButton();
        TrackerManager.Instance.GetTracker<ObjectTracker>().Start();
        catchFocus.SetActive(true);
        // Undoes the orbit position and rotation that RotateObject left on the camera.
        Camera.main.transform.localPosition = new Vector3(0, 0, 0);
        Camera.main.transform.localEulerAngles = new Vector3(0, 0, 0);
    }
    public void ShowGoFreestyleModeButton()
    {
        Debug.LogWarning("Showing Go Button");
        goFreestyleModeButton.gameObject.SetActive(true);
    }
    public void HideGoFreestyleModeButton()
    {
        Debug.LogWarning("Hide Go Button");
        // SetActive runs only when the button is enabled and active in the hierarchy.
        if (goFreestyleModeButton.IsActive())
            goFreestyleModeButton.gameObject.SetActive(false);
    }
    public void ShowExitFreestyleModeButton()
    {
        Debug.LogWarning("Showing Exit and Reset Button");
        exitFreestyleModeButton.gameObject.SetActive(true);
        resetObjectPositionButton.gameObject.SetActive(true);
    }
    public void HideExitFreestyleModeButton()
    {
        Debug.LogWarning("Hide Exit And Reset Button");
        if (exitFreestyleModeButton.IsActive())
            exitFreestyleModeButton.gameObject.SetActive(false);
        if (resetObjectPositionButton.IsActive())
            resetObjectPositionButton.gameObject.SetActive(false);
    }
    /// <summary>
    /// The new clone gets a fresh RotateObject that starts from its default angles and distance;
    /// its Start repositions the camera after the reset below.
    /// </summary>
    public void ResetDetectedObject()
    {
        Debug.Log("ResetingDetectedObject");
        Destroy(instantiatedObject);
        Camera.main.transform.localPosition = new Vector3(0f, 0f, 0f);
        Camera.main.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        InstantiateObjectToCamera();
    }
    // Update is called once per frame
    void Update () {
       
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape first closes the tutorial, then leaves freestyle, and only outside freestyle
            // goes back to the menu through the ARWindow on mainCanvas.
            if (freestyleTutorialWindow.isHelpWindow)
                freestyleTutorialWindow.HideHelpWindow();
            else if (!isFreestyleMode)
                mainCanvas.GetComponent<ARWindow>().GoBackToMainMenu();
            else
                EndFreestyleMode();

        }
    }
}

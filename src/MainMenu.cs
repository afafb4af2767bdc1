/*
 * Preloads scene 2 in the background while the menu shows. On Let's Go, iTween slides the buttons
 * out and the loading text in, and the loading text's completion callback lets the preloaded scene
 * activate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MainMenu : MonoBehaviour {
    AsyncOperation ARScene;
    public RectTransform letsGoButton;
    public RectTransform helpButton;
    public RectTransform loadingText;
    public HelpWindow helpWindow;

    public float animationTime ;
	// Use this for initialization
	void Start () {
        StartLoadingAsyncScene();
	}
    void StartLoadingAsyncScene()
    {
        ARScene = SceneManager.LoadSceneAsync(2);
        // With activation held back, loading pauses at 0.9 progress until CompleteLoading allows
        // it.
        ARScene.allowSceneActivation = false;
    }
    public void LetsGoButton()
    {
        HideLetsGoButton();
        
        ShowLoadingText();

        HideHelpButton();
    }
    void ShowLoadingText()
    {
        SlideIn(loadingText, new Vector2(171f, 274f));
    }

    void HideLetsGoButton()
    {
        SlideOut(letsGoButton, new Vector2(1000f, 335f));
       
    }
    void HideHelpButton()
    {
        SlideOut(helpButton, new Vector2(1000f, 167.5f));
    }

    void SlideIn(RectTransform UIElement, Vector2 targetPosition)
    {
        // Only the slide-in registers CompleteLoading on this object, so the scene switch waits
        // for the loading text to arrive. Each frame, iTween sends the interpolated Vector2 to
        // MoveGuiElement on the element itself, which therefore needs a MoveGUIElement component.
        iTween.ValueTo(UIElement.gameObject, iTween.Hash("from", UIElement.anchoredPosition, "to", targetPosition, "time", animationTime, "easetype", "easeInOutCirc", "oncompletetarget", gameObject, "oncomplete", "CompleteLoading", "onupdatetarget", UIElement.gameObject, "onupdate", "MoveGuiElement"));
    }
    void SlideOut(RectTransform UIElement, Vector2 targetPosition)
    {
        iTween.ValueTo(UIElement.gameObject, iTween.Hash("from", UIElement.anchoredPosition, "to", targetPosition, "time", animationTime, "easetype", "easeInOutCirc", "onupdatetarget", UIElement.gameObject, "onupdate", "MoveGuiElement"));

    }
    void CompleteLoading()
    {
        Debug.LogWarning("Completed Moving Loading");
        // Activation is allowed whether or not help is open.
        if (helpWindow.isHelpWindow)
        {
            ARScene.allowSceneActivation = true;
            return;
        }
        ARScene.allowSceneActivation = true;

    }
    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (helpWindow.isHelpWindow)
                helpWindow.HideHelpWindow();
            else Application.Quit();
        }
    }
}

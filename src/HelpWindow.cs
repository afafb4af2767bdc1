/*
 * Swaps the main menu panel for a help panel and back, keeping isHelpWindow in step for the Escape
 * handlers that read it.
 */
using UnityEngine;

public class HelpWindow : MonoBehaviour {
    public bool isHelpWindow;
    public GameObject mainMenuPanel;
    public GameObject helpPanel;
	
    public void ShowHelpWindow()
    {
        isHelpWindow = true;
        mainMenuPanel.SetActive(false);
        helpPanel.SetActive(true);
    }
    public void HideHelpWindow()
    {
        isHelpWindow = false;
        mainMenuPanel.SetActive(true);
        helpPanel.SetActive(false);
    }
}

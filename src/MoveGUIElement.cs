/*
 * Receives positions from iTween by message name and writes them to this element's
 * anchoredPosition.
 */
using UnityEngine;

public class MoveGUIElement : MonoBehaviour {
    RectTransform rectTransform;
	// Use this for initialization
	void Start () {
        rectTransform = GetComponent<RectTransform>();
	}

    /// <summary>
    /// Reached only by message name, so renaming it stops the slides.
    /// </summary>
    void MoveGuiElement(Vector2 position)
    {
        rectTransform.anchoredPosition = position;
    }

    void CompleteLoading()
    {
        Debug.Log("completed loading");
    }
}

using UnityEngine;
using Vuforia;

/// <summary>
/// Sits on each printed design's image target, whose child is that design's model, and tells
/// FreestyleMode when the camera finds or loses the design.
/// </summary>
public class TrackableEventHandler : MonoBehaviour, ITrackableEventHandler {
    public FreestyleMode freestyleMode;

	// Use this for initialization
	void Start () {
        GetComponent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // The copy shown in freestyle mode stays whatever the camera sees.
        if (FreestyleMode.isFreestyleMode)
            return;
        if (newStatus == TrackableBehaviour.Status.TRACKED)
        {
            freestyleMode.detectedObject = transform.GetChild(0).gameObject;
            freestyleMode.catchFocus.SetActive(false);
            freestyleMode.ShowGoFreestyleModeButton();
        }
        else
        {
            freestyleMode.HideGoFreestyleModeButton();
            freestyleMode.catchFocus.SetActive(true);
        }
    }
}

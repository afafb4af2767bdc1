/*
 * Opens the app's privacy policy page in the system browser.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour {
    public void OpenPrivacy()
    {
        Application.OpenURL("http://tattoos-app.example/android_privacy_policy.htm");
    }
}

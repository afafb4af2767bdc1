/*
 * Runs the AR screen's UI. Back returns to the menu scene. Capture plays a sound, swaps the main
 * canvas for snapCanvas, and then a coroutine grabs the rendered frame and writes it as a PNG
 * under a folder on external storage. It then asks Android's media scanner to index the file. The
 * main canvas comes back after the scan on success, or in the catch on failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using Vuforia;

public class ARWindow : MonoBehaviour {

    /// <summary>
    /// Set in Start to the instance that started most recently, giving other scripts a static
    /// handle; it stays null until some ARWindow has started.
    /// </summary>
    public static ARWindow instance;

    AudioSource arWindowAudioSource;
    public GameObject snapCanvas; 
	// Use this for initialization
	void Start () {
        instance = this;
        arWindowAudioSource = GetComponent<AudioSource>();
        string datetime = System.DateTime.Now.ToString("yyyy-MM-dd_HH:mm:ss");
        Debug.Log(datetime);
    }

    public void GoBackToMainMenu()
    {
        // Loads by build index 1; the menu scene in turn preloads index 2.
        SceneManager.LoadScene(1);
    }

    public void TakePicture()
    {
         arWindowAudioSource.Play();
        // Swaps this UI for snapCanvas before the capture; RefreshGalleryApp swaps it back once
        // the file is written, TakeScreenshot if saving fails.
        ToogleCanvas(false);
        StartCoroutine(TakeScreenshot("/storage/emulated/0/Pictures/"));
    }
    IEnumerator TakeScreenshot(string screen_path)
    {
        // Waiting for the end of the frame lets rendering finish, so ReadPixels reads the whole
        // frame, already drawn without the main canvas that TakePicture hid.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        // The texture is screen-sized RGB24 without mipmaps; for example, 1080x1920 holds
        // 1080*1920*3 bytes before PNG compression.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] bytes = tex.EncodeToPNG();
        // Only the PNG bytes are kept; the texture is freed at once.
        Destroy(tex);
        try
        {
            if (!Directory.Exists(screen_path + "YourLiveTattoos"))    {
                Directory.CreateDirectory(screen_path + "YourLiveTattoos");
            }
            // The time uses hyphens so the file name holds no colons, and milliseconds so a second
            // capture within the same second gets its own file.
            string datetime = System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff");
            string imageName = "Screenshot" + datetime;
            string finalfile = screen_path + "YourLiveTattoos/" + imageName + ".png";
            File.WriteAllBytes(finalfile, bytes);
            Debug.Log("Screenshot (" + screen_path + "YourLiveTattoos/" + imageName + ".png) saved!");
            // This call sits inside the try, so an exception from the Android call also lands in
            // the catch and restores the UI.
            RefreshGalleryApp(finalfile);
        }
        catch (System.Exception e)
        {
            // Brings the main UI back, as RefreshGalleryApp does once the file is written.
            Debug.Log("Screenshot failed: " + e.Message);
            ToogleCanvas(true);
        }
        
    }
    /// <summary>
    /// Asks Android's MediaScannerConnection to scan the new file so gallery apps can list it; each
    /// using block releases its Java reference.
    /// </summary>
    private void RefreshGalleryApp(string path)
    {
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject objContext = objActivity.Call<AndroidJavaObject>("getApplicationContext"))
                {
                    using (AndroidJavaClass classScanner = new AndroidJavaClass("android.media.MediaScannerConnection"))
                    {
                        using (AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment"))
                        {
                            using (AndroidJavaObject all = environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
                            {
                                classScanner.CallStatic("scanFile", objContext, new string[] { path }, null, null);
                            }
                        }
                    }
                }
            }
        }
        ToogleCanvas(true);
    }
    /// <summary>
    /// This toggles only the Canvas component, so this GameObject and its scripts stay active.
    /// snapCanvas always takes the opposite state: true shows the main UI, and false shows
    /// snapCanvas.
    /// </summary>
    public void ToogleCanvas(bool enabled)
    {
        if (enabled)
        {
            this.gameObject.GetComponent<Canvas>().enabled = true;
            snapCanvas.SetActive(false);
        }
        else
        {
            this.gameObject.GetComponent<Canvas>().enabled = false;
            snapCanvas.SetActive(true);
        }
    }
}

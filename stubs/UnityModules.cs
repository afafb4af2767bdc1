// Stand-in for Unity's scene manager, UI button and event system (see UnityEngine.cs).
using System;

namespace UnityEngine.SceneManagement
{
    // Loads at the end of the frame, ending every object of the scene before.
    public static class SceneManager
    {
        static Action[] scenes;
        static int next;
        static AsyncOperation loading;

        internal static void Reset(Action[] builders)
        {
            scenes = builders;
            next = -1;
            loading = null;
        }

        public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => loading = new AsyncOperation { sceneIndex = sceneBuildIndex };

        internal static void Activate()
        {
            int index = loading?.allowSceneActivation == true ? loading.sceneIndex : next;
            if (index < 0)
                return;
            Reset(scenes);
            GameObject.all.Clear();
            Console.WriteLine("Scene " + index + " loaded");
            scenes[index]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.EventSystems
{
    // Lays out no UI, so the pointer is never over a UI element.
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;
        public EventSystem() => current = this;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

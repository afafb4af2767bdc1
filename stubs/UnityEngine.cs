// Stand-in for the Unity engine and its Android bridge, which no registry serves: the members that
// src/ and the example call. Nothing is drawn (a frame read back is blank), transforms only
// translate, and no device is behind it: device calls are printed. Player is the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SkiaSharp;

namespace UnityEngine;

public class Object
{
    public string name;

    // Copies the GameObject with its components, not its children.
    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        // Unity also copies the whole hierarchy under the original; here the copy has no children,
        // and the original must be a GameObject.
        var source = original as GameObject;
        var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
        copy.components = source.components.Select(c => (Component)c.MemberwiseClone()).ToList();
        copy.components.ForEach(c => c.gameObject = copy);
        copy.transform.parent = parent;
        return copy as T;
    }

    /// <summary>
    /// Unity delays destruction until after the current Update loop; here the component, or the
    /// object with every descendant, goes at once.
    /// </summary>
    public static void Destroy(Object obj)
    {
        (obj as Component)?.gameObject.components.Remove((Component)obj);
        GameObject.all.RemoveAll(g => g.IsUnder(obj));
    }
}

public class GameObject : Object
{
    internal static List<GameObject> all = new List<GameObject>();
    internal List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public bool activeSelf { get; internal set; } = true;

    public GameObject(string name, params Type[] types)
    {
        this.name = name;
        all.Add(this);
        AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
        foreach (var type in types.Where(t => t != typeof(RectTransform)))
            AddComponent(type);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => activeSelf && all.Contains(this) && (transform.parent?.gameObject.activeInHierarchy ?? true);
    /// <summary>
    /// Unity also sends OnEnable or OnDisable on a change; here only the flag changes.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    // Calls the method of that name, public or not, on each of its MonoBehaviours.
    public void SendMessage(string methodName, object value = null)
    {
        // Unity reports an error by default when no component has the method; here a missing
        // method is skipped without a word.
        foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            Player.Call(behaviour, methodName, value);
    }

    internal bool IsUnder(Object ancestor) => this == ancestor || (transform.parent?.gameObject.IsUnder(ancestor) ?? false);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy && gameObject.components.Contains(this);
}

public class MonoBehaviour : Behaviour
{
    /// <summary>
    /// Unity returns a Coroutine and honours what is yielded, such as WaitForSeconds; here every
    /// yield waits only for the end of a frame.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Player.Step(routine);
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Transform GetChild(int index) => GameObject.all.Select(g => g.transform).Where(t => t.parent == this).ElementAt(index);

    // Pitch in x and yaw in y, in degrees.
    public void LookAt(Transform target)
    {
        var d = target.position - position;
        float degrees = 180 / MathF.PI;
        localEulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * degrees, MathF.Atan2(d.x, d.z) * degrees, 0);
    }
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition;
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Cos(float f) => MathF.Cos(f);
    public static float Sin(float f) => MathF.Sin(f);
}

public enum KeyCode { Escape }
public enum TouchPhase { Began, Moved, Ended }

public struct Touch
{
    public int fingerId;
    public Vector2 position, deltaPosition;
    public TouchPhase phase;
}

// The host puts in this frame's touches and keys; the mouse follows the first touch.
public static class Input
{
    public static List<Touch> touches = new List<Touch>();
    public static List<KeyCode> keysDown = new List<KeyCode>();
    public static int touchCount => touches.Count;
    public static Vector3 mousePosition => touchCount == 0 ? default : new Vector3(touches[0].position.x, touches[0].position.y, 0);
    public static Touch GetTouch(int index) => touches[index];
    /// <summary>
    /// The button argument is ignored: any button reads the first touch, whereas Unity tells
    /// buttons 0, 1 and 2 apart.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => touchCount > 0 && touches[0].phase == TouchPhase.Began;
    public static bool GetMouseButtonUp(int button) => touchCount > 0 && touches[0].phase == TouchPhase.Ended;
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public static class Time
{
    /// <summary>
    /// Fixed, where Unity measures each frame.
    /// </summary>
    public static float deltaTime = 1f / 60;
}

public static class Screen
{
    public static int width = 1080, height = 1920;
}

public class Camera : Behaviour
{
    public static Camera main => GameObject.all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
}

public class Canvas : Behaviour { }

public class Animator : Behaviour
{
    public void SetBool(string name, bool value) => Console.WriteLine($"{gameObject.name} animator: {name} = {value}");
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public void Play() => PlayOneShot(clip);
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("Playing " + clip.name);
}

public struct Rect
{
    /// <summary>
    /// The arguments are dropped, unlike Unity's Rect, which keeps them.
    /// </summary>
    public Rect(float x, float y, float width, float height) { }
}

public enum TextureFormat { RGB24 }

public class Texture2D : Object
{
    SKBitmap bitmap;
    public Texture2D(int width, int height, TextureFormat format, bool mipChain) => bitmap = new SKBitmap(width, height);
    public void ReadPixels(Rect source, int destX, int destY) => bitmap.Erase(SKColors.Black);
    public void Apply() { }
    public byte[] EncodeToPNG() => bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
}

public class WaitForEndOfFrame { }

public class AsyncOperation
{
    public bool allowSceneActivation = true;
    internal int sceneIndex;
}

// Kept for the run.
public static class PlayerPrefs
{
    internal static Dictionary<string, int> values = new Dictionary<string, int>();
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void SetInt(string key, int value) => values[key] = value;
    public static void Save() { }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static void OpenURL(string url) => Console.WriteLine("Opening " + url);

    public static void Quit()
    {
        Console.WriteLine("Quitting");
        Player.quit = true;
    }
}

// Each member returns a handle named after it; a void CallStatic prints the call with its strings.
public class AndroidJavaObject : IDisposable
{
    protected string className;
    public AndroidJavaObject(string className) => this.className = className;
    public T GetStatic<T>(string fieldName) => Handle<T>(fieldName);
    public T Call<T>(string methodName, params object[] args) => Handle<T>(methodName);
    public T CallStatic<T>(string methodName, params object[] args) => Handle<T>(methodName);
    public void CallStatic(string methodName, params object[] args) => Console.WriteLine($"{className}.{methodName}({string.Join(", ", args.OfType<string[]>().SelectMany(a => a))})");
    T Handle<T>(string member) => (T)(object)new AndroidJavaObject(className + "." + member);
    public void Dispose() { }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className) { }
}

// Each frame: Start once, then Update, on every active and enabled MonoBehaviour; then the
// coroutines waiting for the end of the frame; then the input is cleared and a scene may load.
public static class Player
{
    public static bool quit;
    static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    static List<IEnumerator> endOfFrame = new List<IEnumerator>();

    // A new run: no objects and no saved keys; scenes holds one builder per build index.
    public static void Reset(Action[] scenes)
    {
        GameObject.all.Clear();
        PlayerPrefs.values.Clear();
        endOfFrame.Clear();
        quit = false;
        SceneManagement.SceneManager.Reset(scenes);
        Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>().Start();
    }

    public static void Frame()
    {
        var behaviours = GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        foreach (var behaviour in behaviours.Where(b => b.isActiveAndEnabled && started.Add(b)))
            Call(behaviour, "Start");
        foreach (var behaviour in behaviours.Where(b => b.isActiveAndEnabled && started.Contains(b)))
            Call(behaviour, "Update");
        var waiting = endOfFrame;
        endOfFrame = new List<IEnumerator>();
        waiting.ForEach(Step);
        Input.touches.Clear();
        Input.keysDown.Clear();
        SceneManagement.SceneManager.Activate();
    }

    // Runs a coroutine to its next yield; it resumes at the end of the frame.
    internal static void Step(IEnumerator routine)
    {
        if (routine.MoveNext())
            endOfFrame.Add(routine);
    }

    internal static void Call(MonoBehaviour behaviour, string methodName, object value = null)
    {
        var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

// Stand-in for iTween, a tweening library that no registry serves: ValueTo between two Vector2
// values with the easeInOutCirc easing, sending onupdate every frame and oncomplete at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args) => target.AddComponent<iTween>().args = args;

    void Update()
    {
        elapsed += Time.deltaTime;
        // easeInOutCirc: a quarter circle rising over the first half of the time, mirrored over the second.
        float p = Math.Min(elapsed / (float)args["time"], 1f) * 2;
        float eased = p < 1 ? (1 - (float)Math.Sqrt(1 - p * p)) / 2 : ((float)Math.Sqrt(1 - (p - 2) * (p - 2)) + 1) / 2;
        var from = (Vector2)args["from"];
        var to = (Vector2)args["to"];
        ((GameObject)args["onupdatetarget"]).SendMessage((string)args["onupdate"], new Vector2(from.x + (to.x - from.x) * eased, from.y + (to.y - from.y) * eased));
        if (p < 2)
            return;
        if (args.ContainsKey("oncomplete"))
            ((GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"]);
        Destroy(this);
    }
}

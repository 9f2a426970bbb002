// Stand-in for iTween, the tweening library: ValueTo only, a tween being a component that the engine
// stand-in's frames advance.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType { linear, easeOutSine }

    Hashtable args;
    float elapsed;

    public static Hashtable Hash(params object[] args) {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    // A new tween stops those still running on the object.
    public static void ValueTo(GameObject target, Hashtable args) {
        foreach (iTween running in target.GetComponents<iTween>()) {
            Destroy(running);
        }
        target.AddComponent<iTween>().args = args;
    }

    void Update() {
        float from = (float)this.args["from"];
        float to = (float)this.args["to"];
        this.elapsed += Time.deltaTime;
        float t = (this.elapsed - (float)(this.args["delay"] ?? 0f)) / (float)this.args["time"];
        if (t < 0) {
            return;
        }
        t = Math.Min(t, 1f);
        float eased = EaseType.easeOutSine.Equals(this.args["easetype"]) ? (float)Math.Sin(t * Math.PI / 2) : t;
        (this.args["onupdate"] as Action<object>)?.Invoke(from + (to - from) * eased);
        if (t >= 1f) {
            Destroy(this);
            (this.args["oncomplete"] as Action<object>)?.Invoke(to);
        }
    }
}

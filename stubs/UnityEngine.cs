// Stand-in for the Unity engine's scene, objects, components and frames (Engine.Frames, called by the host):
// nothing is rendered and no physics runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
    public string name;
    internal bool destroyed;

    // As in Unity, a destroyed object counts as false.
    public static implicit operator bool(Object obj) {
        return obj != null && !obj.destroyed;
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
        GameObject copy = original.Copy(null);
        copy.transform.position = position;
        return copy;
    }

    public static GameObject Instantiate(GameObject original, Transform parent) {
        return original.Copy(parent);
    }

    /// <summary>
    /// Takes effect at once here, where Unity destroys the object only after the current frame's
    /// update.
    /// </summary>
    public static void Destroy(Object obj) {
        obj.destroyed = true;
        if (obj is GameObject go) {
            go.transform.SetParent(null);
            go.components.ForEach(c => c.destroyed = true);
            foreach (Transform child in go.transform) {
                Destroy(child.gameObject);
            }
        } else if (obj is Component component) {
            component.gameObject.components.Remove(component);
        }
    }
}

public class GameObject : Object {
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name, params Type[] components) {
        this.name = name;
        this.transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
        this.Attach(this.transform);
        foreach (Type type in components.Where(t => t != typeof(RectTransform))) {
            this.Attach((Component)Activator.CreateInstance(type));
        }
        Engine.roots.Add(this);
    }

    // Host: a prefab is a GameObject kept out of the scene.
    public static GameObject Prefab(string name, params Type[] components) {
        GameObject prefab = new GameObject(name, components);
        Engine.roots.Remove(prefab);
        return prefab;
    }

    public static GameObject Find(string name) {
        return Engine.Active().FirstOrDefault(go => ("/" + Engine.Path(go)).EndsWith("/" + name));
    }

    public static GameObject[] FindGameObjectsWithTag(string tag) {
        return Engine.Active().Where(go => go.tag == tag).ToArray();
    }

    public void SetActive(bool value) {
        // Only the flag changes; Unity would also send OnDisable or OnEnable to the object's
        // behaviours.
        this.activeSelf = value;
    }

    public T AddComponent<T>() where T : Component, new() {
        return (T)this.Attach(new T());
    }

    public T GetComponent<T>() {
        return this.components.OfType<T>().FirstOrDefault();
    }

    public T[] GetComponents<T>() {
        return this.components.OfType<T>().ToArray();
    }

    Component Attach(Component component) {
        component.gameObject = this;
        this.components.Add(component);
        return component;
    }

    // With its children and components, their fields copied as they are.
    internal GameObject Copy(Transform parent) {
        // Instantiate with a parent also comes here with a parent, so its copy keeps the plain
        // name, whereas Unity appends (Clone) to the instantiated object.
        GameObject copy = new GameObject(parent == null ? this.name + "(Clone)" : this.name);
        copy.tag = this.tag;
        copy.activeSelf = this.activeSelf;
        copy.components.Clear();
        foreach (Component component in this.components) {
            Component clone = copy.Attach(component.Copy());
            if (component == this.transform) {
                copy.transform = (Transform)clone;
                copy.transform.children = new();
                copy.transform.parent = null;
            }
        }
        if (parent != null) {
            copy.transform.SetParent(parent);
        }
        foreach (Transform child in this.transform) {
            child.gameObject.Copy(copy.transform);
        }
        return copy;
    }
}

public class Component : Object {
    public GameObject gameObject;

    public Transform transform {
        get { return this.gameObject.transform; }
    }

    public T GetComponent<T>() {
        return this.gameObject.GetComponent<T>();
    }

    internal Component Copy() {
        // A shallow copy: a field that refers to an object inside the original's hierarchy still
        // refers to that object in the clone, whereas Unity redirects it to the copy.
        return (Component)this.MemberwiseClone();
    }
}

public class Transform : Component, IEnumerable {
    public Vector3 localPosition;
    public Transform parent { get; internal set; }
    internal List<Transform> children = new();

    public Vector3 position {
        // Rotation and scale play no part here, unlike in Unity.
        get { return this.parent == null ? this.localPosition : this.parent.position + this.localPosition; }
        set { this.localPosition = this.parent == null ? value : value - this.parent.position; }
    }

    // Host: the local position is kept; null takes the object out of its parent.
    public void SetParent(Transform parent) {
        if (this.parent != null) {
            this.parent.children.Remove(this);
        }
        // The object leaves the roots even when parent is null, so unparenting takes it out of the
        // scene, where Unity keeps it as a root; Unity's one-argument SetParent also keeps the
        // world position instead.
        Engine.roots.Remove(this.gameObject);
        this.parent = parent;
        if (parent != null) {
            parent.children.Add(this);
        }
    }

    public Transform Find(string path) {
        Transform found = this;
        foreach (string part in path.Split('/')) {
            found = found?.children.FirstOrDefault(child => child.gameObject.name == part);
        }
        return found;
    }

    // A snapshot, so children can be destroyed while it is walked.
    public IEnumerator GetEnumerator() {
        return this.children.ToArray().GetEnumerator();
    }
}

public class RectTransform : Transform {
}

public class MonoBehaviour : Component {
    internal bool started;

    public void Invoke(string methodName, float time) {
        Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    public void CancelInvoke() {
        Engine.invokes.RemoveAll(call => call.behaviour == this);
    }

    public void StartCoroutine(IEnumerator routine) {
        if (routine.MoveNext()) {
            Engine.coroutines.Add((this, routine));
        }
    }

    // Unity's messages, by name; an exception is printed and play goes on.
    internal void Send(string message) {
        MethodInfo method = this.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try {
            method?.Invoke(this, null);
        } catch (TargetInvocationException e) {
            Debug.Log(e.InnerException);
        }
    }
}

// Host side: the scene and its frames.
public static class Engine {
    internal static List<GameObject> roots = new();
    internal static List<(MonoBehaviour behaviour, string method, double due)> invokes = new();
    internal static List<(MonoBehaviour behaviour, IEnumerator routine)> coroutines = new();
    static int frame;
    internal static double time { get { return frame * (double)Time.deltaTime; } }

    // Each frame: Start on new behaviours, FixedUpdate, Update, OnGUI, the invokes due, a step of each coroutine.
    public static void Frames(int count) {
        for (int i = 0; i < count; i++) {
            frame++;
            List<MonoBehaviour> behaviours = Active().SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (string message in new[] { "FixedUpdate", "Update", "OnGUI" }) {
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b && b.gameObject.activeSelf)) {
                    behaviour.Send(message);
                }
            }
            GUILayout.clicked = null;
            foreach (var call in invokes.Where(c => c.due <= time + 0.001).OrderBy(c => c.due).ToList()) {
                invokes.Remove(call);
                if (call.behaviour) {
                    call.behaviour.Send(call.method);
                }
            }
            // A routine advances one step each frame whatever it yields, so a WaitForSeconds is
            // not waited out as Unity would.
            foreach (var coroutine in coroutines.ToList()) {
                if (!coroutine.behaviour || !coroutine.routine.MoveNext()) {
                    coroutines.Remove(coroutine);
                }
            }
        }
    }

    // The active objects of the scene.
    public static IEnumerable<GameObject> Active() {
        return roots.ToList().SelectMany(Tree);
    }

    static IEnumerable<GameObject> Tree(GameObject go) {
        if (!go.activeSelf) {
            return Enumerable.Empty<GameObject>();
        }
        return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(child => Tree(child.gameObject)));
    }

    public static string Path(GameObject go) {
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }

    // A new, empty scene and a fresh device, for the tests.
    public static void Reset() {
        roots.Clear();
        invokes.Clear();
        coroutines.Clear();
        frame = 0;
        PlayerPrefs.values.Clear();
        Application.platform = RuntimePlatform.LinuxPlayer;
        SystemInfo.deviceModel = "Stand-in PC";
        QualitySettings.antiAliasing = 2;
        Random.InitState(1);
        Facebook.Unity.AccessToken.CurrentAccessToken = null;
        UnityEngine.Advertisements.Advertisement.shown = 0;
        ScoreServer.posted.Clear();
    }
}

public class Rigidbody : Component {
    public Vector3 velocity;
    public bool isKinematic;

    public Vector3 position { get { return this.transform.position; } }
    public void MovePosition(Vector3 position) { this.transform.position = position; }
}

public class Animator : Component {
    public SortedDictionary<string, int> parameters = new();
    // Host: the state machines, entered when their parameter turns to their value.
    public List<(string parameter, int value, StateMachineBehaviour behaviour)> stateMachines = new();

    public void SetInteger(string name, int value) {
        bool turned = !this.parameters.TryGetValue(name, out int old) || old != value;
        this.parameters[name] = value;
        foreach (var machine in this.stateMachines) {
            if (turned && machine.parameter == name && machine.value == value) {
                machine.behaviour.OnStateMachineEnter(this, (name + value).GetHashCode());
            }
        }
    }
}

public abstract class StateMachineBehaviour : Object {
    public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
}

public class Renderer : Component {
    public Material material = new Material { color = new Color { a = 1 } };
}

// A value, so that each copy of a renderer has a material of its own.
public struct Material {
    public Color color;
}

public class CanvasGroup : Component {
    public float alpha = 1f;
    public bool interactable = true;
    public bool blocksRaycasts = true;
}

// The start: does Unity's part. It builds the game's scene in code, runs its first frame, then runs each line
// typed on standard input (see README.md) and prints what it did.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static class Example {
    /// <summary>
    /// An optional first argument names a RuntimePlatform and is parsed case-sensitively, so an
    /// unknown name throws here, before anything is built.
    /// </summary>
    public static void Main(string[] args) {
        if (args.Length > 0) {
            Application.platform = Enum.Parse<RuntimePlatform>(args[0]);
        }
        Build();
        // This single frame calls Start on every behaviour of an active object, so the first
        // command sees them all started.
        Engine.Frames(1);
        Console.WriteLine("Started. Commands: frames N, hold KEY N, touch X N, call PATH METHOD [ARG], type TEXT, click LABEL, show");
        string line;
        while ((line = Console.ReadLine()) != null) {
            Console.WriteLine(Run(line));
        }
    }

    // The game's scene, as the Unity editor would hold it.
    public static void Build() {
        // Roots are walked in creation order, so this order decides the order of Start calls, the
        // order of Show's lines and which object GameObject.Find returns first.
        GameObject camera = new GameObject("MainCamera", typeof(PostProcessingBehaviour));
        GameObject canvas = new GameObject("Canvas", typeof(CanvasScaling));
        // GameObject.Find matches the tail of an object's path, so lookups of "Score" and
        // "Heart/HeartsCount" reach Canvas/Hood/Score and Canvas/Heart/HeartsCount, while
        // ScoreValue and ScoreMenu don't match "/Score".
        Score score = Child(Child(canvas, "Hood"), "Score", typeof(Text), typeof(Score)).GetComponent<Score>();
        Child(Child(canvas, "Heart"), "HeartsCount", typeof(Text)).GetComponent<Text>().text = "3";
        // A prefab stays out of the scene, and so does each Child made under it, so Show and Find
        // never reach this row template or its texts.
        score.leaderboardItemPrefab = GameObject.Prefab("LeaderboardItem");
        GameObject panel = Child(score.leaderboardItemPrefab, "Panel");
        foreach (string name in new[] { "TNumber", "TName", "TScore" }) {
            Child(panel, name, typeof(Text));
        }

        Menu mainMenu = Child(canvas, "MainMenu", typeof(CanvasGroup), typeof(Menu)).GetComponent<Menu>();
        mainMenu.isVisible = true;
        Menu scoreMenu = Child(canvas, "ScoreMenu", typeof(CanvasGroup), typeof(Menu)).GetComponent<Menu>();
        // Passing RectTransform makes it the object's transform instead of a second component; the
        // parent sits at the origin, so the local position is also (0, 100, 0).
        Child(scoreMenu.gameObject, "Title", typeof(RectTransform), typeof(MenuItemBreath)).transform.position = new Vector3(0, 100, 0);
        Child(scoreMenu.gameObject, "LeaderboardContent");

        GameObject player = new GameObject("Player", typeof(Rigidbody), typeof(Animator), typeof(Controller));
        player.transform.position = new Vector3(-9, 0, 0);
        // SetInteger enters a machine only when the parameter changes or is set for the first
        // time, so the idle machine runs each time CharacterState turns to 0, not on a repeated 0.
        player.GetComponent<Animator>().stateMachines.Add(("CharacterState", 0, new RandomIdleStateMachine()));
        Controller controller = player.GetComponent<Controller>();
        controller.shield = GameObject.Prefab("Shield", typeof(Shield));
        controller.shieldBroken = GameObject.Prefab("FX_ShieldBroken");
        controller.healthUpSounds = new[] { GameObject.Prefab("HealthUpSound") };
        controller.healthDownSounds = new[] { GameObject.Prefab("HealthDownSound") };
        controller.gameOverSounds = new[] { GameObject.Prefab("GameOverSound") };

        // Rocks 1 and 2 are near the player, 3 and 4 far.
        GameObject debris = GameObject.Prefab("RockDebris", typeof(ItemDestroyed));
        // Instantiate copies children too, so each rock destroyed with debris puts a clone holding
        // these three pieces into the scene.
        for (int i = 1; i <= 3; i++) {
            Child(debris, "Piece" + i, typeof(Rigidbody), typeof(Renderer));
        }
        // Squared distances from the player at (-9, 0, 0) are 2, 2, 74 and 85.
        Vector3[] rocks = { new Vector3(-8, 1, 0), new Vector3(-10, -1, 0), new Vector3(-2, 5, 0), new Vector3(-16, 6, 0) };
        for (int i = 0; i < rocks.Length; i++) {
            GameObject rock = new GameObject("Rock" + (i + 1), typeof(Rock));
            rock.tag = "Rock";
            rock.transform.position = rocks[i];
            rock.GetComponent<Rock>().debris = debris;
        }

        Quality quality = new GameObject("Quality", typeof(Quality)).GetComponent<Quality>();
        quality.ppBannedDeviceList = new[] { "iPhone6" };
        quality.startFromHQDeviceList = new[] { "iPhone10", "Stand-in PC" };
        quality.lowQualityLayouts = Child(canvas, "LowQualityLayouts");
        quality.objectsToHide = new[] { new GameObject("Clouds"), new GameObject("Particles") };
        quality.hqButton = Child(canvas, "HQButton");
        quality.lqButton = Child(canvas, "LQButton");
        quality.camera = camera;
        quality.postProcessingProfile = new PostProcessingProfile { name = "Profile" };
        quality.iOSPostProcessingProfile = new PostProcessingProfile { name = "iOSProfile" };

        GameLogic logic = new GameObject("GameLogic", typeof(GameLogic)).GetComponent<GameLogic>();
        logic.menus = new[] { mainMenu, scoreMenu };
        logic.scoreMenu = scoreMenu;
        logic.scoreMenuScore = Child(scoreMenu.gameObject, "ScoreValue", typeof(Text)).GetComponent<Text>();
        logic.scoreMenuBest = Child(scoreMenu.gameObject, "BestValue", typeof(Text)).GetComponent<Text>();
        logic.player = controller;
        logic.level = new GameObject("Level", typeof(Level)).GetComponent<Level>();

        new GameObject("AmbientSound", typeof(Sound)).GetComponent<Sound>().sounds = new[] { GameObject.Prefab("BirdSound"), GameObject.Prefab("WindSound") };
        new GameObject("Fish", typeof(Rigidbody), typeof(Movement));
        new GameObject("FB", typeof(FBController));
        new GameObject("PayMenu", typeof(Pay));
    }

    /// <summary>
    /// Creating the object adds it to the roots and SetParent then removes it, so it lives only
    /// under its parent; its position is local, so it starts where the parent is.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] components) {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform);
        return child;
    }

    public static string Run(string line) {
        // At most four words, so in "call PATH METHOD ARG" the argument keeps its inner spaces;
        // rest is everything after the first space, e.g. "type hello world" gives "hello world".
        string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Contains(' ') ? line.Substring(line.IndexOf(' ') + 1) : string.Empty;
        try {
            // Commands that give no count, such as type and click, run one frame.
            int frames = 1;
            switch (words.FirstOrDefault()) {
                case "frames":
                    frames = int.Parse(words[1]);
                    break;
                case "hold":
                    frames = int.Parse(words[2]);
                    Input.held.Add(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "touch":
                    frames = int.Parse(words[2]);
                    // Only x is set, so the touch is at y = 0; the invariant culture reads "640.5"
                    // the same whatever the system's locale.
                    Input.touches.Add(new Touch { position = new Vector2 { x = float.Parse(words[1], CultureInfo.InvariantCulture) } });
                    break;
                case "call":
                    return Call(words[1], words[2], words.Length > 3 ? words[3] : null);
                case "type":
                    // The first TextField drawn in the next frame takes this text and clears it.
                    GUILayout.typed = rest;
                    break;
                case "click":
                    GUILayout.clicked = rest;
                    break;
                case "show":
                    return Show();
                default:
                    return "error: unknown command " + line;
            }
            // Keys and touches are cleared only after the frames, so "hold D 10" holds D for
            // exactly ten frames.
            Engine.Frames(frames);
            Input.held.Clear();
            Input.touches.Clear();
            return "ran " + frames + " frames: " + line;
        } catch (Exception e) {
            // Invoke wraps the called method's exception in a TargetInvocationException, so the
            // inner one carries the useful message; a failed parse arrives here directly.
            return "error: " + (e.InnerException ?? e).Message;
        }
    }

    // What a button or another script does.
    static string Call(string path, string methodName, string arg) {
        // Only active objects are searched, and the path may be a tail such as "Score" or a full
        // one such as "Canvas/HQButton".
        GameObject go = GameObject.Find(path);
        if (!go) {
            return "error: no active object " + path;
        }
        // Components are tried in the order they were attached, the transform first, and the first
        // one with a public instance method of that name is called.
        foreach (Component component in go.GetComponents<Component>()) {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
            if (method != null) {
                // Only the first parameter takes the typed argument, converted to its type; any
                // further ones take their defaults. E.g. "call Rock1 DestroyObject true" converts
                // "true" to the bool true.
                object[] values = method.GetParameters()
                    .Select((p, i) => i == 0 && arg != null ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue)
                    .ToArray();
                object result = method.Invoke(component, values);
                return "called " + component.GetType().Name + "." + methodName + (method.ReturnType == typeof(void) ? string.Empty : ": " + result);
            }
        }
        return "error: no method " + methodName + " on " + path;
    }

    static string Show() {
        StringBuilder text = new StringBuilder();
        // Objects below an inactive parent are left out, since Engine.Active stops at any object
        // that is not active.
        foreach (GameObject go in Engine.Active()) {
            text.Append(Engine.Path(go) + " " + go.transform.position);
            foreach (Component component in go.GetComponents<Component>()) {
                text.Append(component switch {
                    Text t => " text=\"" + t.text + "\"",
                    CanvasGroup g => $" alpha={g.alpha:F2} interactable={g.interactable}",
                    Animator a => " " + string.Join(" ", a.parameters.Select(p => p.Key + "=" + p.Value)),
                    Rigidbody r => " velocity=" + r.velocity + (r.isKinematic ? " kinematic" : string.Empty),
                    Renderer r => $" alpha={r.material.color.a:F2}",
                    PostProcessingBehaviour p => " profile=" + (p.profile ? p.profile.name : "none"),
                    MenuBase m => " shows \"" + m.LastResponse + "\"",
                    _ => string.Empty
                });
            }
            text.AppendLine();
        }
        text.AppendLine("antiAliasing " + QualitySettings.antiAliasing);
        return text.Append("PlayerPrefs " + string.Join(" ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value))).ToString();
    }
}

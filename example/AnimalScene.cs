// The example host's scene: it does Unity's part and the Android buttons' part for the animal scene, and nothing more.
// It builds the scene as the editor's scene file would and calls each script's Start once; then each command runs
// frames (input, each script's Update, the animators) or a button's message, and what changed is printed after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GoogleARCore;
using GoogleARCore.Examples.Common;
using GoogleARCore.Examples.HelloAR;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class AnimalScene
{
    public const float FrameTime = 1 / 30f;

    public static readonly string[] Animals =
    {
        "alligator", "bear", "cow", "dog", "elephant", "fox", "giraffe", "horse", "impala", "jaguar", "kangaroo", "lion",
        "monkey", "nightingale", "owl", "penguin", "quail", "rabbit", "seal", "tiger", "urchin", "vulture", "wolf",
        "xenopsbird", "yak", "zebra",
    };

    public readonly AnimalPlacerController Controller;
    public readonly GameObject Content;
    readonly List<GameObject> scripted = new List<GameObject>();
    readonly List<GameObject> planes = new List<GameObject>();
    Dictionary<string, string> shown = new Dictionary<string, string>();
    int callsShown;

    public AnimalScene()
    {
        UnityEngine.Object.NewWorld();
        Session.Status = SessionStatus.Tracking;
        Session.detectedPlanes.Clear();
        SceneManager.LoadSceneAsync("AnimalScene");

        // The phone, 0.9 m above the floor, looking ahead and 45° down.
        var phone = new GameObject("FirstPersonCamera") { tag = "MainCamera" };
        phone.transform.position = new Vector3(0, 0.9f, 0);
        phone.transform.rotation = Quaternion.Euler(45, 0, 0);

        // The prefabs are the project's assets: they wait under an inactive root, out of the world's reach.
        var assets = new GameObject("Assets");
        assets.SetActive(false);
        var placer = new GameObject("AnimalPlacerController");
        placer.AddComponent<AudioSource>();
        Controller = placer.AddComponent<AnimalPlacerController>();
        Controller.FirstPersonCamera = phone.AddComponent<Camera>();
        foreach (var animal in Animals)
        {
            var prefab = new GameObject(animal) { tag = "3dobject" };
            prefab.transform.parent = assets.transform;
            prefab.AddComponent<Animator>().length = 2;
            prefab.AddComponent<PlayableDirector>();
            prefab.AddComponent<SphereCollider>().radius = 0.5f;
            typeof(AnimalPlacerController).GetField(animal).SetValue(Controller, prefab);
            typeof(AnimalPlacerController).GetField("audio_" + animal).SetValue(Controller, new AudioClip { name = "audio_" + animal });
        }

        // The planes that the device has detected: a floor that ends 3 m ahead, a stool just below the phone on the
        // left, and a shelf on the right whose detected face looks down, so that the phone sees its back.
        AddPlane("floor", new Vector3(0, 0, 1.5f), Quaternion.identity, 4, 3);
        AddPlane("stool", new Vector3(-0.15f, 0.6f, 0.15f), Quaternion.identity, 0.2f, 0.3f);
        AddPlane("shelf", new Vector3(0.5f, 0.3f, 1.2f), Quaternion.Euler(180, 0, 0), 0.4f, 0.4f);

        Content = new GameObject("Content");
        Content.AddComponent<Animator>().length = 2;
        Content.AddComponent<PlayableDirector>();
        Content.AddComponent<AudioSource>();
        Content.AddComponent<SandS>().audioClip = new AudioClip { name = "content" };

        scripted.Add(placer);
        scripted.Add(Content);
        foreach (var gameObject in scripted) Guard(() => gameObject.SendMessage("Start"));
    }

    void AddPlane(string name, Vector3 centre, Quaternion rotation, float extentX, float extentZ)
    {
        Session.detectedPlanes.Add(new DetectedPlane(new Pose(centre, rotation), extentX, extentZ));
        var visual = new GameObject(name) { tag = "plane" };
        visual.AddComponent<Renderer>();
        visual.AddComponent<DetectedPlaneVisualizer>();
        planes.Add(visual);
    }

    // The live animal, if one stands.
    public GameObject Animal => GameObject.FindGameObjectsWithTag("3dobject").FirstOrDefault();

    public void Frame(Touch[] touches = null, KeyCode[] keys = null)
    {
        Input.touches = touches ?? new Touch[0];
        Input.keys = keys ?? new KeyCode[0];
        foreach (var gameObject in scripted) Guard(() => gameObject.SendMessage("Update"));
        foreach (var animated in GameObject.FindGameObjectsWithTag("3dobject").Append(Content))
            animated.GetComponent<Animator>().Update(FrameTime);
    }

    // One command: tap X Y, drag DX DY, back, wait S, arcore STATUS, or OBJECT METHOD [ARG] as a button sends it.
    public void Run(string line)
    {
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "tap":
                Frame(new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(Number(words[1]), Number(words[2])) } });
                break;
            case "drag":
                var screenCentre = new Vector2(Screen.width / 2f, Screen.height / 2f);
                Frame(new[] { new Touch { phase = TouchPhase.Moved, position = screenCentre, deltaPosition = new Vector2(Number(words[1]), Number(words[2])) } });
                break;
            case "back":
                Frame(keys: new[] { KeyCode.Escape });
                break;
            case "wait":
                for (var frames = Math.Max(1, (int)Math.Round(Number(words[1]) / FrameTime)); frames > 0; frames--) Frame();
                break;
            case "arcore":
                Session.Status = Enum.Parse<SessionStatus>(words[1]);
                Frame();
                break;
            default:
                var receiver = scripted.FirstOrDefault(g => g.name == words[0]);
                if (receiver == null || words.Length < 2) Console.WriteLine("no such command or object: " + line);
                else Guard(() => receiver.SendMessage(words[1], words.Length > 2 ? words[2] : null));
                break;
        }
        PrintChanges();
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    // An exception from a script is printed, and the host goes on, as Unity does.
    static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }

    // The bridge calls made since the last print (repeats folded), then each part of the state that changed.
    public void PrintChanges()
    {
        var calls = AndroidJavaObject.calls.Skip(callsShown).ToList();
        callsShown = AndroidJavaObject.calls.Count;
        foreach (var call in calls.GroupBy(c => c))
            Console.WriteLine("bridge: " + call.Key + (call.Count() > 1 ? " x" + call.Count() : ""));
        var state = State();
        foreach (var part in state.Where(p => !shown.TryGetValue(p.Key, out var before) || before != p.Value))
            Console.WriteLine(part.Key + ": " + part.Value);
        shown = state;
    }

    Dictionary<string, string> State()
    {
        var animal = Animal;
        return new Dictionary<string, string>
        {
            ["animal"] = animal == null ? "none" : Describe(animal),
            ["animal animation"] = animal == null ? "none" : Describe(animal.GetComponent<Animator>(), animal.GetComponent<PlayableDirector>()),
            ["spoken name"] = Describe(Controller.GetComponent<AudioSource>()),
            ["content animation"] = Describe(Content.GetComponent<Animator>(), Content.GetComponent<PlayableDirector>()),
            ["content audio"] = Describe(Content.GetComponent<AudioSource>()),
            ["planes"] = string.Join(", ", planes.Select(p => p.name + " renderer " + OnOff(p.GetComponent<Renderer>().enabled)
                + " visualizer " + OnOff(p.GetComponent<DetectedPlaneVisualizer>().enabled))),
            ["scene"] = SceneManager.GetActiveScene().name,
            ["screen sleep"] = Screen.sleepTimeout == SleepTimeout.NeverSleep ? "never" : "after " + Screen.sleepTimeout + " s",
            ["quit"] = Application.hasQuit ? "yes" : "no",
        };
    }

    static string Describe(AudioSource audio) => audio.isPlaying ? "playing " + audio.clip.name : "silent";

    static string OnOff(bool on) => on ? "on" : "off";

    // Facing: the compass heading of its forward axis, in degrees from the world's forward (z) axis.
    public static float Facing(Transform transform)
    {
        var forward = transform.rotation * new Vector3(0, 0, 1);
        return (float)((Math.Atan2(forward.x, forward.z) * 180 / Math.PI + 360) % 360);
    }

    static string Describe(GameObject animal) => FormattableString.Invariant(
        $"{animal.name} at {animal.transform.position} scale {animal.transform.localScale.x:0.######} facing {Facing(animal.transform):0.#}°")
        + (animal.transform.parent != null && animal.transform.parent.GetComponent<Anchor>() != null ? ", anchored" : ", not anchored");

    static string Describe(Animator animator, PlayableDirector director) => FormattableString.Invariant(
        $"at {animator.GetCurrentAnimatorStateInfo(0).normalizedTime:0.##} of its {animator.length} s clip, speed {animator.speed}")
        + (animator.enabled ? ", running" : ", frozen") + "; director " + director.state.ToString().ToLowerInvariant();
}

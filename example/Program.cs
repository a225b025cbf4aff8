// The start: plays Unity's part for the game's scripts in a console. It builds each scene when it
// loads, runs the frames, keeps PlayerPrefs in a file, moves the player's finger and prints the
// screen. Commands, one a line, until end of input: wait SECONDS, click NAME, press, drag X Y,
// release, key space, screen.
using System;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using QFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static EnvironmentMode mode;
    static PhonePlatfrom platform;
    static PackageType package;
    /// <summary>True while the finger that is down landed on an image above the stick.</summary>
    static bool touchCovered;

    static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        if (!Start(args))
        {
            Console.Error.WriteLine("usage: [--mode Developing|Test|Production] [--platform Huwei|Android] [--package Black|White|Normal] [--prefs FILE]");
            return 2;
        }
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
        return 0;
    }

    /// <summary>Reads the arguments, opens the PlayerPrefs file and launches the game from scene "01"; false on a bad argument.</summary>
    public static bool Start(string[] args)
    {
        mode = default;
        platform = default;
        package = default;
        touchCovered = false;
        string prefs = "PlayerPrefs.txt";
        for (int i = 0; i < args.Length; i += 2)
        {
            string value = i + 1 < args.Length ? args[i + 1] : "";
            bool ok = args[i] switch
            {
                "--mode" => Enum.TryParse(value, out mode),
                "--platform" => Enum.TryParse(value, out platform),
                "--package" => Enum.TryParse(value, out package),
                "--prefs" => (prefs = value) != "",
                _ => false,
            };
            if (!ok) return false;
        }
        PlayerPrefs.Open(prefs);
        // The build settings: the menus of both modes, and the level scenes at 2 and 4.
        SceneManager.BuildScenes = new[] { "01", "001", "03", "0001", "02" };
        SceneManager.sceneLoaded += (scene, loadMode) => BuildScene();
        SceneManager.LoadScene("01");
        // The first frame loads the scene; in the second its manager starts and launches the game.
        EngineLoop.Step();
        EngineLoop.Step();
        return true;
    }

    /// <summary>Carries out one command; one that cannot be done says why in one line.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            Run(words);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("cannot read '" + line + "': " + e.Message);
        }
    }

    /// <summary>Every scene holds the camera with its slicer, the spawn anchors and the manager.</summary>
    static void BuildScene()
    {
        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(DOTweenAnimation), typeof(CameraFilterPack_Colors_Adjust_PreFilters));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.GetComponent<DOTweenAnimation>().duration = 0.3f;
        camera.GetComponent<CameraFilterPack_Colors_Adjust_PreFilters>().enabled = false;
        new GameObject("Slicer").transform.SetParent(camera.transform);
        new GameObject("MoveWood").transform.position = new Vector3(-4, 0, 0);
        Transform center = new GameObject("Center").transform;
        foreach (Vector3 p in new[] { new Vector3(6, 0, 0), new Vector3(-6, 0, 0), new Vector3(0, 0, 6), new Vector3(0, 0, -6) })
        {
            new GameObject("SpawnPoint").transform.SetParent(center);
            center.GetChild(center.childCount - 1).position = p;
        }
        NormalManager manager = new GameObject(AndroidJavaObject.Receiver).AddComponent<NormalManager>();
        manager.Mode = mode;
        manager.Platform = platform;
        manager.Package = package;
    }

    static void Run(string[] words)
    {
        ETCJoystick joystick = Object.FindObjectsOfType<ETCJoystick>().FirstOrDefault();
        switch (words[0])
        {
            case "wait":
                EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "screen":
                PrintScreen();
                return;
            case "click":
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
                if (!button)
                {
                    Console.WriteLine("no active button named " + words[1]);
                    return;
                }
                Input(() => button.onClick.Invoke());
                return;
            case "key":
                if (words[1] != "space")
                {
                    Console.WriteLine("only 'key space' is known");
                    return;
                }
                UnityEngine.Input.PressKey(KeyCode.Space);
                EngineLoop.Step();
                return;
            case "press":
            case "drag":
            case "release":
                if (!joystick)
                {
                    Console.WriteLine("no joystick on screen");
                    return;
                }
                // Unity hands a touch to the topmost image under the finger, and its moves and lift go
                // where the touch went.
                if (words[0] == "press")
                {
                    Image cover = Cover(GameObject.Find("UIRoot").transform, joystick.transform);
                    if (cover) Console.WriteLine("the stick is covered by " + cover.name);
                    touchCovered = cover;
                }
                if (touchCovered) Input(() => { });
                else if (words[0] == "press") Input(joystick.Press);
                else if (words[0] == "release") Input(joystick.Release);
                else
                {
                    Vector2 offset = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    Input(() => joystick.Drag(offset));
                }
                if (words[0] == "release") touchCovered = false;
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
    }

    /// <summary>The first active image drawn after the stick, in hierarchy order, whose rect holds the stick's centre.</summary>
    static Image Cover(Transform parent, Transform stick)
    {
        bool passed = false;
        return Cover(parent, stick, ref passed);
    }

    static Image Cover(Transform t, Transform stick, ref bool passed)
    {
        if (!t.gameObject.activeSelf) return null;
        if (t == stick)
        {
            passed = true;
            return null;
        }
        Image image = t.GetComponent<Image>();
        Vector3 gap = t.position - stick.position;
        if (passed && image && image.enabled && t is RectTransform r && Math.Abs(gap.x) <= r.sizeDelta.x / 2 && Math.Abs(gap.y) <= r.sizeDelta.y / 2) return image;
        for (int i = 0; i < t.childCount; i++)
        {
            Image child = Cover(t.GetChild(i), stick, ref passed);
            if (child) return child;
        }
        return null;
    }

    /// <summary>The finger acts within a frame; what its handlers throw is logged, as Unity does.</summary>
    static void Input(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e.InnerException ?? e);
        }
        EngineLoop.Step();
    }

    /// <summary>Each loaded panel, and under it every active Text, Image and Button; then the targets and the audio.</summary>
    static void PrintScreen()
    {
        GameObject root = GameObject.Find("UIRoot");
        if (!root)
        {
            Console.WriteLine("(nothing shown)");
            return;
        }
        for (int l = 0; l < root.transform.childCount; l++)
        {
            Transform layer = root.transform.GetChild(l);
            for (int p = 0; p < layer.childCount; p++)
            {
                Console.WriteLine("== " + layer.GetChild(p).name + " (" + layer.name + ")");
                PrintChildren(layer.GetChild(p), "");
            }
        }
        foreach (MoveControll target in Object.FindObjectsOfType<MoveControll>())
        {
            Console.WriteLine("== target " + target.name + " at " + Format(target.transform.position));
            for (int i = 0; i < target.transform.childCount; i++)
                Console.WriteLine("  " + target.transform.GetChild(i).name + " at " + Format(target.transform.GetChild(i).position));
        }
        AudioSource[] audio = AudioManager.Instance.GetComponents<AudioSource>();
        Console.WriteLine("== music " + (audio[0].clip ? audio[0].clip.name : "none") + (audio[0].mute ? " (muted)" : "") + ", sound " + (audio[1].mute ? "muted" : "on"));
    }

    static string Format(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);

    static void PrintChildren(Transform parent, string path)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            Text text = child.GetComponent<Text>();
            if (text) Console.WriteLine("  " + path + child.name + ": " + text.text.Replace("\n", " | "));
            Image image = child.GetComponent<Image>();
            if (image) Console.WriteLine("  " + path + child.name + ": <" + (image.sprite ? image.sprite.name : "none") + "> " + ((RectTransform)child).sizeDelta.x.ToString("0.##", CultureInfo.InvariantCulture) + " wide");
            if (child.GetComponent<Button>()) Console.WriteLine("  [" + child.name + "]");
            PrintChildren(child, path + child.name + "/");
        }
    }
}

using System;
using System.IO;
using System.Linq;
using QFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does (a fresh engine, scene "01" with NormalManager) and plays it
/// through the start's own commands.
/// </summary>
static class Play
{
    static readonly string Prefs = Path.Combine(Path.GetTempPath(), "slicer-tests-prefs.txt");

    /// <summary>Starts the game on a phone that has saved nothing.</summary>
    public static void Start(params string[] args) => Restart(new string[0], args);

    /// <summary>A new run of the game on what the phone has saved ("Key=value" lines); null keeps what the last run saved.</summary>
    public static void Restart(string[] saved, params string[] args)
    {
        EngineLoop.Reset();
        DataBase.Login = false;
        DataBase.CurrentMode = GameMode.Normal;
        AndroidJavaObject.Paid = false;
        if (saved != null) File.WriteAllLines(Prefs, saved);
        Assert.True(Program.Start(args.Concat(new[] { "--prefs", Prefs }).ToArray()));
    }

    /// <summary>Starts the game and a normal round, up to its first target.</summary>
    public static void StartRound(params string[] args)
    {
        Start(args);
        Do("wait 2.6", "click StartGame");
        RunUntil(() => Target);
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Run(c);
    }

    public static void Swing(int x, int y) => Do("press", $"drag {x} {y}", "release");

    /// <summary>The object at that path from a loaded object, active or not.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        GameObject go = GameObject.Find(parts[0]);
        foreach (string part in parts.Skip(1))
        {
            Transform t = go.transform;
            go = Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).FirstOrDefault(g => g.name == part);
        }
        return go;
    }

    public static string Label(string path) => Find(path).GetComponent<Text>().text;
    public static bool Shown(string path) => Find(path) && Find(path).activeInHierarchy;
    public static int Score => int.Parse(Label("TouchPlane/Score/ScoreText"));
    public static float Health => Find("TouchPlane/Blood/BloodAnimation").GetComponent<RectTransform>().sizeDelta.x;
    public static MoveControll Target => Object.FindObjectsOfType<MoveControll>().FirstOrDefault();
    public static AudioSource[] Audio => AudioManager.Instance.GetComponents<AudioSource>();

    public static void RunUntil(Func<bool> condition, float seconds = 20) => Assert.True(Until(condition, seconds));

    static bool Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / Time.deltaTime && !condition(); i++) EngineLoop.Step();
        return condition();
    }

    /// <summary>Ends each level at its swing's end (Space), until the end screen shows.</summary>
    public static void WinRound()
    {
        for (int i = 0; i < 6 && !Find("EndPlane"); i++)
        {
            Do("key space");
            Until(() => Find("EndPlane"), 10);
        }
        Assert.True(Find("EndPlane"));
    }

    /// <summary>Holds the stick until little health is left, then a swing that cuts nothing takes the rest.</summary>
    public static void LoseRound()
    {
        RunUntil(() => Target);
        Do("press", "drag 0 1", "wait 18", "release", "wait 6");
        Assert.True(Find("OverHitPlane"));
    }
}

using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example as a player would: a new run, a scene, lines of input.</summary>
static class Play
{
    public static void Start(int scene = 0)
    {
        Game.Setup();
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(scene);
    }

    public static void Restart()
    {
        Game.Setup();
        SceneManager.LoadScene(0);
        Input("1");
    }

    /// <summary>Hosts from the menu; with join, a second player joins; with match, starts it and clicks Ready.</summary>
    public static void Host(bool match = false, bool join = false)
    {
        Start();
        Input("50", "Online", "80", "Host", "5");
        if (join) Input("Join", "5");
        if (match) Input("Lobby", "80", "Start", "5", "Ready", "5");
    }

    /// <summary>What the game printed while it ran.</summary>
    public static string Output(System.Action run)
    {
        var output = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(output);
        try { run(); }
        finally { System.Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject[] All(string name) =>
        Object.FindObjectsByType<GameObject>(FindObjectsInactive.Include, FindObjectsSortMode.None).Where(g => g.name == name).ToArray();

    public static void Input(params string[] lines) => Game.Run(new StringReader(string.Join("\n", lines)));

    public static GameObject Find(string name) =>
        Object.FindObjectsByType<GameObject>(FindObjectsInactive.Include, FindObjectsSortMode.None).First(g => g.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>The (first) game player of the match.</summary>
    public static GameObject Player => Find("GamePlayer(Clone)");

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");
}

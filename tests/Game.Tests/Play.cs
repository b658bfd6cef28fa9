using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays through example/Play as a player would, and reads what the game printed.</summary>
static class Play
{
    public static string RunWith(string level, string[] prefs, params string[] commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Console.Out is process-wide, so tests run one at a time. The finally block restores it
        // even when a command throws.
        Console.SetOut(output);
        try
        {
            // A null level skips Game.Start, so the commands go on in the game already running.
            if (level != null) Game.Start(level, prefs);
            foreach (var command in commands)
                if (command == "talk") Talk();
                else Game.Do(command);
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static string Run(string level, params string[] commands) { return RunWith(level, new string[0], commands); }

    /// <summary>Then: more commands in the same game.</summary>
    public static string Then(params string[] commands) { return RunWith(null, null, commands); }

    /// <summary>"talk": reads the conversation on screen to its end and closes the text window.</summary>
    static void Talk()
    {
        // The caps stop a conversation that never closes from looping forever.
        for (int i = 0; i < 30 && GameObject.Find("WordsAdbance") != null; i++) Game.Do("tap WordsAdbance");
        for (int i = 0; i < 3 && GameObject.Find("WordsClose") != null; i++) Game.Do("tap WordsClose");
    }

    /// <summary>
    /// Throws when no active object has that name, because GameObject.Find gives null.
    /// </summary>
    public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    public static bool Cleared(int stage) { return PlayerPrefs.GetString("ClearStage" + stage) == "Clear"; }

    /// <summary>The stage is saved as cleared and its clear screen shows the stamp.</summary>
    public static void AssertCleared(int stage)
    {
        Assert.True(Cleared(stage));
        Assert.NotNull(GameObject.Find("ClearStamp"));
    }

    /// <summary>Each name tapped its number of times, in order.</summary>
    public static string[] Taps(params (string name, int times)[] taps) { return taps.SelectMany(t => Enumerable.Repeat("tap " + t.name, t.times)).ToArray(); }
}

/*
 * Drives the player's own scenes as a user does, and reads the result from the scene's objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>A fresh game at its splash scene, prefs in memory (or in FILE), a fixed random seed.</summary>
    public static void Boot(string prefsFile = null)
    {
        Player.Boot(prefsFile);
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Runs the commands and returns what they printed; a script's exception fails the test.</summary>
    public static string Do(params string[] commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (var command in commands) Player.Execute(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("[exception]", output.ToString());
        return output.ToString();
    }

    public static GameObject Find(string name) { return Player.Find(name); }

    public static T Get<T>(string name) { return Player.Find(name).GetComponent<T>(); }

    public static bool Shown(string name)
    {
        return Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);
    }

    public static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }

    /// <summary>From the splash to the menu, then into the level through Play, Story and its grid button.</summary>
    public static string StartLevel(int level)
    {
        return Do("wait 3.5", "tap Play", "tap Story", "tap Level" + level, "wait 0.1");
    }

    /// <summary>Level N from the menu, the levels before it unlocked, its intro dismissed.</summary>
    public static void Level(int n)
    {
        Boot();
        for (int i = 1; i < n; i++) PlayerPrefz.SetBool("LEVEL_" + i + "_UNLOCKED", true);
        StartLevel(n);
        Do("tap Continue");
    }

    /// <summary>The enemies on the road that can be hit now.</summary>
    public static GameObject[] Walkers()
    {
        return Tagged("Enemy").Where(g => g.GetComponent<BoxCollider2D>().enabled).ToArray();
    }

    /// <summary>Into an unlocked Survival (or TimeTrial) mode from the menu.</summary>
    public static string StartMode(string mode)
    {
        PlayerPrefs.SetInt("LEVEL_5_UNLOCKED", 1);
        PlayerPrefs.SetInt("LEVEL_10_UNLOCKED", 1);
        return Do("wait 3.5", "tap Play", "tap " + mode, "tap Start");
    }

    public static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

    /// <summary>A prefab the game registered, spawned at X,Y as the spawner would.</summary>
    public static GameObject Spawn(string prefab, float x, float y)
    {
        return UnityEngine.Object.Instantiate((GameObject)Engine.Asset(prefab), new Vector3(x, y, 0f), Quaternion.identity);
    }

    public static string Click(GameObject go)
    {
        var p = go.transform.position;
        return Do(FormattableString.Invariant($"click {p.x} {p.y}"));
    }
}

/*
 * The start of the game here: registers the prefabs and the three scenes in build order, loads
 * the first scene, then runs frames and reads the commands of shared/DESIGN.md section 4.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Player
{
    public const float FrameTime = 1f / 30f;

    /// <summary>The one AudioMixer asset every audioMixer field is given.</summary>
    public static AudioMixer Mixer { get; private set; }

    public static void Main(string[] args)
    {
        int prefs = Array.IndexOf(args, "--prefs");
        Boot(prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : "PlayerPrefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line))
        {
        }
    }

    /// <summary>
    /// Starts the game afresh at its first scene; with no prefs file the prefs live in memory. The
    /// assets (mixer and prefabs) are made once, as a build holds them.
    /// </summary>
    public static void Boot(string prefsFile)
    {
        Engine.Reset(prefsFile);
        if (Mixer == null)
        {
            Mixer = new AudioMixer("MainMixer", new[] { "Master", "Music", "Sfx" }, new[] { "MainMusicVolume", "SfxVolume" });
            Engine.Build(Scenes.RegisterPrefabs);
        }
        Engine.RegisterScene("SplashScene", Scenes.SplashScene);
        Engine.RegisterScene("MenuScene", Scenes.MenuScene);
        Engine.RegisterScene("GamePlayScene", Scenes.GamePlayScene);
        Engine.LoadScene(0);
    }

    /// <summary>Runs one command line; false once the game has ended.</summary>
    public static bool Execute(string line)
    {
        var words = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return !Engine.quitRequested;
        switch (words[0])
        {
            case "wait":
                Wait(Number(words[1]));
                break;
            case "tap":
                Tap(words[1]);
                break;
            case "click":
                Engine.Press(Number(words[1]), Number(words[2]));
                Engine.Frame(FrameTime);
                Engine.Release();
                Engine.Frame(FrameTime);
                break;
            case "hold":
                Engine.Press(Number(words[1]), Number(words[2]));
                Wait(Number(words[3]));
                Engine.Release();
                Engine.Frame(FrameTime);
                break;
            case "key":
                if (words[1] != "escape") Console.WriteLine("unknown key: " + words[1]);
                else { Engine.PressKey(KeyCode.Escape); Engine.Frame(FrameTime); }
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return !Engine.quitRequested;
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !Engine.quitRequested; i--) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Presses the shown button of that name, the one drawn on top (the last in the scene), if it is
    /// interactable: its OnClick list runs, then a frame.
    /// </summary>
    public static void Tap(string name)
    {
        var button = Engine.Objects.Where(g => g.name == name && g.activeInHierarchy)
            .Select(g => g.GetComponent<Button>()).LastOrDefault(b => b != null);
        if (button == null || !button.interactable)
        {
            Console.WriteLine(name + " is not on screen");
            return;
        }
        button.onClick.Invoke();
        Engine.Frame(FrameTime);
    }

    /// <summary>The first object of that name in the scene, shown or not.</summary>
    public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name); }

    static string Format(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }

    public static void Show()
    {
        Console.WriteLine(Engine.SceneName);
        foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            var text = go.GetComponent<Text>();
            var image = go.GetComponent<Image>();
            var slider = go.GetComponent<Slider>();
            var button = go.GetComponent<Button>();
            var box = go.GetComponent<BoxCollider2D>();
            if (text != null) Console.WriteLine(go.name + ": " + text.text);
            if (image != null && image.sprite != null) Console.WriteLine(go.name + ": " + image.sprite.name);
            if (slider != null) Console.WriteLine(go.name + ": " + Format(slider.value) + "/" + Format(slider.maxValue));
            if (button != null) Console.WriteLine("[" + go.name + "]" + (button.interactable ? "" : " (off)"));
            if (box != null && box.enabled) Console.WriteLine(go.name + " at " + Format(go.transform.position.x) + "," + Format(go.transform.position.y));
        }
    }
}

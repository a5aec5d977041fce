// The start: builds the first scene as the engine would load it, runs about three seconds of
// frames and prints what the splash did. Art and sound are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class FirstScene
{
    /// <summary>
    /// Adding RectTransform replaces the Transform the object starts with, so SetParent acts on it.
    /// With a null parent the object stays a root, and a root is removed at the next scene load
    /// unless it is kept.
    /// </summary>
    public static GameObject UIObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    // The objects every scene relies on: GameManager and SoundManager, which keep themselves across
    // scene loads, and an EventSystem.
    public static void BuildManagers()
    {
        GameObject gameManager = new GameObject("GameManager");
        GameObject canvas = UIObject("Canvas", gameManager.transform);
        UIObject("Top", canvas.transform).SetActive(false);
        UIObject("Home", canvas.transform).AddComponent<Image>();
        // AddComponent on an active scene object runs Awake and OnEnable at once, so the script
        // sees the canvas children made above but nothing made after it.
        gameManager.AddComponent<GameManager>();

        GameObject sound = new GameObject("SoundManager");
        // Awake and OnEnable run here, before the sources and clips are assigned below; Start, run
        // in the first frame, sees them.
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.SoundSFX = AudioChild("SoundSFX", sound);
        soundManager.Music = AudioChild("Music", sound);
        soundManager.RandomSFX = AudioChild("RandomSFX", sound);
        soundManager.bgMusic = new List<AudioClip> { BlankClip("music") };
        soundManager.randomSound = new List<AudioClip> { BlankClip("random") };
        soundManager.clickSound = BlankClip("click");

        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    static GameObject AudioChild(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.AddComponent<AudioSource>();
        return go;
    }

    public static AudioClip BlankClip(string name)
    {
        // 44100 samples at 44100 Hz in one channel give a silent clip 44100 / 44100 = 1 second
        // long.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    public static Text BuildSplash()
    {
        GameObject canvas = UIObject("SplashCanvas", null);
        canvas.AddComponent<Canvas>();
        Text text = UIObject("Text", canvas.transform).AddComponent<Text>();
        // As with SoundManager, canvas and loadingString are set only after Awake has run.
        SplashPage splash = new GameObject("SplashPage").AddComponent<SplashPage>();
        splash.canvas = canvas;
        splash.loadingString = new List<string> { " Loading games", " Getting puppy ready" };
        return text;
    }

    static void Main()
    {
        BuildManagers();
        Text text = BuildSplash();
        // Runs 3 seconds divided by Time.deltaTime frames, rounded up.
        Host.RunSeconds(3f);
        System.Console.WriteLine("Splash text: " + text.text);
        System.Console.WriteLine("LAUNCH_COUNT: " + PlayerPrefs.GetInt("LAUNCH_COUNT"));
        System.Console.WriteLine("SessionCount: " + PlayerPrefs.GetInt("SessionCount"));
        System.Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
    }
}

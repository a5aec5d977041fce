/*
 * Base for every test class. Its constructor resets the host, clears PlayerPrefs, platform, opened
 * URL and test receipt, seeds Random, builds the managers and runs one frame. Tests reach the
 * managers through Game and Sound and read the active scene's name through Scene. Helpers build
 * named UI objects, blank sprites and clips, and prefabs with components, and count live objects
 * by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh scene holding what every scene of the app holds: the GameManager,
// SoundManager and EventSystem of the first scene, their Start already run.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.openedURL = null;
        UnityPurchasing.receiptForTest = null;
        // Seed 1 makes random picks, such as the waiting screen's image, repeat from run to run.
        Random.InitState(1);
        FirstScene.BuildManagers();
        // One frame runs the managers' Start before the test body.
        Host.Frame();
    }

    protected static GameManager Game { get { return GameManager.instance; } }
    protected static SoundManager Sound { get { return SoundManager.instance; } }
    protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    protected static GameObject UI(string name, GameObject parent = null, float width = 100, float height = 100)
    {
        GameObject go = FirstScene.UIObject(name, parent == null ? null : parent.transform);
        // Width and height default to 100 each.
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        return go;
    }

    protected static Image ImageOn(string name, GameObject parent = null)
    {
        return UI(name, parent).AddComponent<Image>();
    }

    protected static Sprite Blank(int width, int height)
    {
        Texture2D texture = new Texture2D(width, height);
        Color[] white = new Color[width * height];
        // Every pixel is set to opaque white.
        for (int i = 0; i < white.Length; i++) white[i] = new Color(1, 1, 1, 1);
        texture.SetPixels(white);
        return Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }

    protected static List<Sprite> Sprites(int count)
    {
        List<Sprite> sprites = new List<Sprite>();
        for (int i = 0; i < count; i++) sprites.Add(Blank(2, 2));
        return sprites;
    }

    protected static List<AudioClip> Clips(int count)
    {
        List<AudioClip> clips = new List<AudioClip>();
        for (int i = 0; i < count; i++) clips.Add(FirstScene.BlankClip("clip" + i));
        return clips;
    }

    protected static GameObject Prefab(string name, params System.Type[] components)
    {
        GameObject go = Host.MakePrefab(UI(name, null, 50, 30));
        foreach (System.Type type in components)
            typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
        return go;
    }

    protected static int Count(string name)
    {
        int n = 0;
        // Counts every Transform with exactly this name, wherever it sits, so temporary audio
        // objects and clones are all found.
        foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
            if (t.name == name) n++;
        return n;
    }
}

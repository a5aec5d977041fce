// Stand-in for the Unity engine's scene manager: a load takes effect at the end of the frame,
// when every object not kept by DontDestroyOnLoad is destroyed (see Host.Frame).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active = "Splash", pending;

        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = active }; }
    }
}

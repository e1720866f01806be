// Stand-in for the Unity engine's UnityEngine.SceneManagement (not the real engine): scenes are
// the ones the host registered with Engine.RegisterScene; loading one works as Engine.LoadScene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Destroys every object not kept by DontDestroyOnLoad, resets Time.timeSinceLevelLoad and
        /// builds the named scene: at the end of the frame when called during one, else at once.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}

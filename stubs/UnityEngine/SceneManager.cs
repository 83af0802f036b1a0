// Stand-in for the Unity engine (UnityEngine.SceneManagement): the active scene's name and loads that
// take effect at the end of the frame; the host registers what each scene holds.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = EngineHost.s_activeScene }; }

        public static void LoadScene(string sceneName) { EngineHost.s_pendingScene = sceneName; }

        /// <summary>Progress is 0.9 at once; the scene opens at the end of a frame once activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { m_scene = sceneName, m_progress = 0.9f };
            EngineHost.s_pendingAsync = op;
            return op;
        }
    }
}

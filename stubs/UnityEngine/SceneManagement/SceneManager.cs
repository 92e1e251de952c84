// Stands in for the engine's UnityEngine.SceneManagement (scenes are editor-made assets not held in this repo: loading one answers as for a scene missing from the build).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name;

        public string name { get { return m_name ?? string.Empty; } }
        public bool IsValid() { return true; }
    }

    public static class SceneManager
    {
        private static Scene s_active = new Scene();

        public static Scene GetActiveScene() { return s_active; }

        /// <summary>The scene is not in the build: the engine logs it and hands back no operation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            log_missing(sceneName);
            return null;
        }

        internal static void reset() { s_active = new Scene(); }

        private static void log_missing(string _scene_name)
        {
            Debug.LogError("Scene '" + _scene_name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }
    }
}

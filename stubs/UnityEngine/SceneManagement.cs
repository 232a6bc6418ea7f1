// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are built by the builders the host registers).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public GameObject[] GetRootGameObjects()
        {
            string scene = name;
            return Engine.Objects.FindAll(go => go.transform.parent == null && go.SceneName == scene).ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene is switched at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.PendingScene = sceneName;
            Engine.PendingLoad = null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.PendingScene = sceneName;
            Engine.PendingLoad = new AsyncOperation();
            return Engine.PendingLoad;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveScene);
        }
    }
}

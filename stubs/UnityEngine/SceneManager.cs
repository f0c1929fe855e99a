// Stand-in for Unity (UnityEngine.SceneManagement): scenes are registered by the host as code.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is loaded at the end of the frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return new AsyncOperation { isDone = true };
            }
            return LoadSceneAsync(index);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
            Engine.pendingOperation = new AsyncOperation();
            return Engine.pendingOperation;
        }
    }
}

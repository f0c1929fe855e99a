/*
 * Starts Unity's asynchronous load of the named scene from a coroutine on CoroutineController,
 * which survives scene loads. The coroutine therefore resumes after the load finishes and then
 * invokes the callback, if one was given.
 */
using System;
using System.Collections;

namespace FenraTo.UI
{
    /// <summary>
    /// 场景管理：在CoroutineController上异步加载场景
    /// </summary>
    public class SceneManager : Singleton<SceneManager>
    {
        public void LoadSceneAsync(string sceneName, Action callback)
        {
            DDOLSingleton<CoroutineController>.Instance.StartCoroutine(AsyncLoadScene(sceneName, callback));
        }

        private IEnumerator AsyncLoadScene(string sceneName, Action callback)
        {
            yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
            if (callback != null)
            {
                callback();
            }
        }
    }
}

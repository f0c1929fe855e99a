/*
 * On the first read, Instance makes a GameObject named after T, keeps it across scene loads and
 * adds T to it. Later reads return that component unless it has been destroyed.
 */
using UnityEngine;

namespace FenraTo.UI
{
    /// <summary>
    /// MonoBehaviour单例：挂在自己的对象上，切换场景不销毁
    /// </summary>
    public abstract class DDOLSingleton<T> : MonoBehaviour where T : DDOLSingleton<T>
    {
        private static T instance = null;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}

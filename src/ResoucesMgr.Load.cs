/*
 * Load returns the object cached under a path if there is one. Otherwise it loads from Resources,
 * logs an error and returns null when nothing is found, and caches the result only when asked to.
 */
using UnityEngine;
using FenraTo.UI;

/// <summary>
/// Resouces资源管理器：单个资源加载
/// </summary>
public partial class ResoucesMgr : Singleton<ResoucesMgr>
{
    #region Public Methods

    public T Load<T>(string path, bool cache) where T : UnityEngine.Object
    {
        if (hashtable.Contains(path))
        {
            return hashtable[path] as T;
        }

        T assetObj = Resources.Load<T>(path);
        if (assetObj == null)
        {
            Debug.LogError("资源不存在 path=" + path);
            return null;
        }
        if (cache)
        {
            hashtable.Add(path, assetObj);
            Debug.Log("对象缓存 path=" + path);
        }
        return assetObj;
    }
    #endregion
}

/*
 * Resource helpers on a singleton. CreateGameObject instantiates a prefab obtained through Load
 * with the given cache flag. LoadAll loads every asset of type T under a Resources path and can
 * keep the array in a Hashtable keyed by path.
 */
using UnityEngine;
using System.Collections;
using System;
using FenraTo.UI;

/// <summary>
/// Resouces资源管理器
/// 1,加载各种资源
/// </summary>
public partial class ResoucesMgr : Singleton<ResoucesMgr>
{
    Hashtable hashtable = new Hashtable();

    #region Public Methods

    public GameObject CreateGameObject(string path, bool cache)
    {
        GameObject original = Load<GameObject>(path, cache);
        GameObject go = GameObject.Instantiate(original);
        if (go == null)
        {
            Debug.LogError("从res中加载资源失败，path=" + path);
        }
        return go;
    }
    #endregion

    #region Public Methods

    public T[] LoadAll<T>(string path, bool cache) where T : UnityEngine.Object 
    {
        // A cached entry is returned as it is; it comes back null if it was stored as an array of
        // a different type.
        if (hashtable.Contains(path))
        {
            return hashtable[path] as T[];
        }

        T[] t = Resources.LoadAll<T>(path);
        if (t == null)
        {
            Debug.LogError("资源不存在 path=" + path);
        }
        // Without cache the result is not stored, so the next call loads it again; the Contains
        // check above keeps Add from hitting a duplicate key.
        if (cache)
        {
            hashtable.Add(path, t);
            Debug.Log("对象缓存 path=" + path);
        }
        return t;
    }
    #endregion
}

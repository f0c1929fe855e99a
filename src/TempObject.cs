/*
 * Holds a list of assets given at construction and unloads each one through Resources.UnloadAsset
 * on request; Asset exposes the live list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TempObject 
{
    private List<Object> assetList;

    #region 构造函数

    public TempObject(params Object[] assets)
    {
        // The list is a copy of the params array, so later changes to that array don't reach it.
        assetList = new List<Object>(assets);
    }
    #endregion

    #region 属性

    public List<Object> Asset
    {
        get { return assetList; }
    }
    #endregion

    #region 功能函数

    /// <summary>
    /// 释放所有的资源
    /// </summary>
    public void UnloadAsset()
    {
        // Walks from last to first and leaves the entries in the list after unloading them.
        for (int i = assetList.Count - 1; i >= 0; i--)
        {
            Resources.UnloadAsset(assetList[i]);
        }
    }
    #endregion
}

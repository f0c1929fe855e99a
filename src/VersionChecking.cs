/*
 * Compares the app's version with a store lookup and reports the outcome to one caller through a
 * VersionCheckingRes callback. Awake stores Application.version. Checking saves the caller's name
 * and callback, replacing any earlier pair, then runs AndroidChecking, which reports NotUpdat
 * straight away. IosChecking is a coroutine that fetches the lookup JSON and reports Error, Audit,
 * Updat or NotUpdat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 版本检测
/// 1、普通版本(老版)
/// 2、审核 （旧版本号小于初版本号）
/// 3、需要更新  (初版本号大于当前版本号)
/// 
/// </summary>
public class VersionChecking : MonoBehaviour
{
    private static VersionChecking instance;

    /// 当前版本 
    private string version;

    /// 初版本
    private string newVersion;

    /// 检测回调
    private VersionCheckingRes versionCheckingRes;

    //检测请求者名称
    private string callName;


    private string url = "http://itunes.apple.com/lookup?id=YOUR_APP_ID";


    /// <summary>
    /// 单例
    /// </summary>
    public static VersionChecking Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("_VersionChecking").AddComponent<VersionChecking>();
            }
            return instance;
        }
    }


    void Awake()
    {
        instance = this;
        version = Application.version;
    }

    /// <summary>
    /// 检测更新
    /// </summary>
    public void Checking(string name,VersionCheckingRes versionCheckingRes)
    {
        callName = name;
        this.versionCheckingRes = versionCheckingRes;

        AndroidChecking();
    }


    /// <summary>
    /// IOS版本检测
    /// </summary>
    /// <returns></returns>
    IEnumerator IosChecking()
    {
        WWW www = new WWW(url);
        yield return www;

        //检测新版
        if (www.error != null)
        {
            if (versionCheckingRes != null)
            {
                // A failed request reports Error and parses nothing.
                versionCheckingRes(callName, EnumVersionCheckingRes.Error);
            }
            Debug.Log("检测版本链接服务器失败!");
        }

        else
        {
            var results = LitJson.JsonMapper.ToObject(www.text)["results"];
            // Only the first entry of results is read.
            var result = results[0];

            //最新版本号> 当前版本
            string ver = result["version"].ToString();
            int lvers = int.Parse(ver.Replace(".", ""));
            // Dots are removed before parsing: a store version of 1.3.0 becomes 130 and a local
            // 1.2.3 becomes 123, so the result is Updat.
            int cvers = int.Parse(version.Replace(".", ""));

            //检测版本
            print("最新版本：" + lvers + "    当前版本：" + cvers);

            //正在审核
            if (lvers < cvers)
            {
                // A store version lower than the running one reports Audit.
                if (versionCheckingRes != null)
                {
                    versionCheckingRes(callName, EnumVersionCheckingRes.Audit);
                }
            }
            //需要更新
            else if (lvers > cvers)
            {
                if (versionCheckingRes != null)
                {
                    versionCheckingRes(callName, EnumVersionCheckingRes.Updat);
                }
            }
            //不需要升级
            else
            {
                if (versionCheckingRes != null)
                {
                    versionCheckingRes(callName, EnumVersionCheckingRes.NotUpdat);
                }
            }
        }

    }

    /// <summary>
    /// Sends NotUpdat with the stored caller name without contacting any server. If the callback is
    /// null, nothing is reported.
    /// </summary>
    void AndroidChecking()
    {
        if (versionCheckingRes != null)
        {
            versionCheckingRes(callName, EnumVersionCheckingRes.NotUpdat);
        }
    }

}

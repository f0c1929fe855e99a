/*
 * Builds the local and remote paths for asset bundles from the running platform. Each path ends in
 * the folder name from GetPlatformName. The local root is a fixed absolute folder on the macOS
 * editor and persistentDataPath on every other platform. GetAssetBundleOutPath also creates that
 * folder. GetWWWPath returns the same location as a file URL, and GetResServerPath returns a fixed
 * HTTP base for downloads.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 整个AB系统中用到的路径工具类
/// </summary>
public class PathUtil
{
    /// <summary>
    /// 获取AB包输出路径
    /// </summary>
    /// <returns>路径</returns>
    public static string GetAssetBundleOutPath()
    {
        string outPath = getPlatformPath() + "/" + GetPlatformName();

        // CreateDirectory also creates any missing parent folders, so the first call on a device
        // sets up the whole path.
        if (!System.IO.Directory.Exists(outPath))
        {
            System.IO.Directory.CreateDirectory(outPath);
        }

        return outPath;
    }

    /// <summary>
    /// 根据不同的执行平台返回不同的Unity资源文件夹路径
    /// </summary>
    /// <returns>资源文件夹路径</returns>
    private static string getPlatformPath()
    {
        switch (Application.platform)
        {
            // Android, iPhone and every unlisted platform share the persistent data path; only the
            // macOS editor differs.
            case RuntimePlatform.Android://安卓平台
            case RuntimePlatform.IPhonePlayer:
            default:
                return Application.persistentDataPath;
            case RuntimePlatform.OSXEditor:
                return "/Users/devuser/UnityProject/AssetBundleData/Mahjong";

        }


      
    }

    /// <summary>
    /// Unity平台枚举转换成对应的路径字符串(用于平台间区分资源路径)
    /// </summary>
    /// <returns>平台文件夹名</returns>
    public static string GetPlatformName()
    {
        
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "Ios";
            // The Windows editor uses the Android folder; every platform not listed here gets Ios.
            case RuntimePlatform.WindowsEditor:
                return "Android";
                
        }

        return "Ios";
    }

    public static string GetWWWPath()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "file:///" + Application.persistentDataPath + "/" + GetPlatformName();
            case RuntimePlatform.IPhonePlayer:
                return "file:///" + Application.persistentDataPath + "/" + GetPlatformName();
            // The fixed editor root already begins with a slash, which gives four slashes after
            // "file:".
            case RuntimePlatform.OSXEditor:
                return "file:////Users/devuser/UnityProject/AssetBundleData/Mahjong" + "/" + GetPlatformName();
        }
        // Unlisted platforms, the Windows editor among them, fall back to the persistent data
        // path.
        return "file:///" + Application.persistentDataPath + "/" + GetPlatformName();
    }

    public static string GetResServerPath()
    {
        return "http://mahjong-res.example/resources/StreamingAssets/Mahjong/" + GetPlatformName() + "/";
    }
}

/*
 * Static helpers that read device state from Unity and .NET: local clock time as a 12-hour string,
 * network reachability mapped to EnumNetworkStatus, battery charge as a percentage, and whether a
 * Unity user authorization has been granted.
 */
using System;
using UnityEngine;

/// <summary>
/// 获取设备信息
/// </summary>
public class GetDeviceInformation : MonoBehaviour
{
    /// <summary>
    /// 获取时间
    /// </summary>
    /// <returns></returns>
    public static string GetTime()
    {
        string t = null;
        DateTime dt = System.DateTime.Now;
        // The hh format is already 12-hour, so the suffix comes from the 24-hour Hour. For
        // example, 14:05 becomes "02:05 PM" and 00:30 becomes "12:30 AM".
        if (dt.Hour >= 12)
        {
            t = dt.ToString("hh:mm") + " PM";
        }
        else
        {
            t = dt.ToString("hh:mm") + " AM";
        }
        return t;
    }

    /// <summary>
    /// 获取网络状态
    /// </summary>
    /// <returns></returns>
    public static EnumNetworkStatus GetNetWoker()
    {
        // None is returned only if reachability matches none of the three checked values.
        EnumNetworkStatus s = EnumNetworkStatus.None;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            s = EnumNetworkStatus.No;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            s = EnumNetworkStatus.Wif;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            s = EnumNetworkStatus.Mobile;
        }
        return s;
    }

    /// <summary>
    /// 获取电池电量
    /// </summary>
    /// <returns></returns>
    public static float GetBatteryLevel()
    {
        // batteryLevel is a 0 to 1 fraction, so 0.85 gives 85.
        return SystemInfo.batteryLevel * 100f;
    }

    /// <summary>
    /// 获取用户权限
    /// </summary>
    /// <param name="userAuthorization"></param>
    /// <returns></returns>
    public static bool GetUserAuthorization(UserAuthorization userAuthorization)
    {
        return Application.HasUserAuthorization(userAuthorization);
    }

}

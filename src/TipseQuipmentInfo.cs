/*
 * Status-bar tips showing clock, battery and network state, each refreshed by its own endless
 * coroutine started in Init. The clock aligns to the next minute boundary and then updates every
 * 60 s. Battery and network update every 300 s, so a change can take up to five minutes to appear.
 * Network state toggles a Wi-Fi icon and five signal-bar images found under children named 0 to 4.
 */
using UnityEngine;
using System.Collections;
using FenraTo.UI;
using UnityEngine.UI;
using System;

public class TipseQuipmentInfo : BaseUI
{
    private Text timeText;
    private string times;
    private Text electricQuantityValueText;
    private Slider electricQuantitySlider;
    private Image WifImage;
    private Image[] signalImages;

    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.Tips;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.TipseQuipmentInfo;
    }

    protected override void OnStart()
    {
        base.OnStart();
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        //网络初始化
        signalImages = new Image[5];
        //时间初始化
        timeText = transform.Find("Panel/Infos/Time").GetComponent<Text>();
        //电量初始化
        electricQuantityValueText = transform.Find("Panel/Infos/ElectricQuantity/Value").GetComponent<Text>();
        electricQuantityValueText.text = "0";
        electricQuantitySlider = transform.Find("Panel/Infos/ElectricQuantity/Slider").GetComponent<Slider>();
        WifImage = transform.Find("Panel/Infos/WIF").GetComponent<Image>();

        //网络信号获取
        for (int i = 0; i < signalImages.Length; i++)
        {
            // The path appends the index, so children named "0" through "4" must exist under
            // Panel/Infos/Signal.
            signalImages[i] = transform.Find("Panel/Infos/Signal/" + i).GetComponent<Image>();
        }

        //启动协程
        StartCoroutine("UpdataTime");
        // Coroutines started by name can be stopped with StopCoroutine using the same string.
        StartCoroutine("UpdataBattery");
        StartCoroutine("UpdataNetWorker");
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdataTime()
    {
        //首先设置一个时间
        DateTime now = DateTime.Now;
        // "hh" is the 12-hour clock, and the suffix comes from the 24-hour Hour; for example,
        // 13:05 gives "01:05 PM" and 00:30 gives "12:30 AM".
        times = now.Hour >= 12 ? now.ToString("hh:mm") + " PM" : now.ToString("hh:mm") + " AM";
        timeText.text = times;
        // Waits for the rest of the current minute, for example 18 s at 10:15:42, so later 60 s
        // ticks land near each minute's start.
        yield return new WaitForSeconds(60 - now.Second);
        while (true)
        {
            now = DateTime.Now;
            times = now.Hour >= 12 ? now.ToString("hh:mm") + " PM" : now.ToString("hh:mm") + " AM";
            timeText.text = times; 
            yield return new WaitForSeconds(60);
        }
    }

    /// <summary>
    /// 更新电池电量
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdataBattery()
    {
        while (true)
        {
            // The first iteration runs as soon as the coroutine starts, so the "0" placeholder is
            // replaced at once.
            electricQuantityValueText.text = GetBatteryLevel().ToString() + "%";
            electricQuantitySlider.value = GetBatteryLevel();
            yield return new WaitForSeconds(300);
        }
    }

    private float GetBatteryLevel()
    {
        // batteryLevel is a 0 to 1 fraction scaled to a percent; 0.573 gives 57.3, shown as
        // "57.3%" and also written to the slider.
        return SystemInfo.batteryLevel * 100;
    }


    /// <summary>
    /// 更新网络状态
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdataNetWorker()
    {
        while (true)
        {
            GetNetWoker();

            yield return new WaitForSeconds(300);
        }
    }
    /// <summary>
    /// 获取当前网络类型 
    /// </summary>
    private void GetNetWoker()
    {
        // Signal bars show while connected and are hidden when there is no connection.
        for (int i = 0; i < signalImages.Length; i++)
        {
            signalImages[i].gameObject.SetActive(true);
        }
        // No connection hides the Wi-Fi icon and every bar. Carrier data hides only the Wi-Fi
        // icon, and a local-area network shows it.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            WifImage.gameObject.SetActive(false);
            for (int i = 0; i < signalImages.Length; i++)
            {
                signalImages[i].gameObject.SetActive(false);
            }
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            WifImage.gameObject.SetActive(false);
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            WifImage.gameObject.SetActive(true);

        }
    }
}

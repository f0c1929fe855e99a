/*
 * Quits the app when a second Escape press comes within two seconds of the first. The first press
 * shows a tip UI and opens that window.
 */
using UnityEngine;

/// <summary>
/// 按两下Android返回键退出程序
/// </summary>
public class DoubleClickEscapeQuitApp : MonoBehaviour
{
    private bool IsTiming;
    private float CountDown;

    // Update is called once per frame
    void Update()
    {
        EixtDetection();
    }

    private void EixtDetection()
    {
        //退出程序
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Zero means no window is open; otherwise this press is the second one and quits.
            if (CountDown == 0)
            {
                CountDown = Time.time;
                IsTiming = true;
                FenraTo.UI.Singleton<FenraTo.UI.UIManager>.Instance.OpenUIAnew(FenraTo.UI.EnumUIType.TipsDoubleClickEscapeQuitApp);
            }
            else
            {
                Application.Quit();
            }
        }

        // Closes the window after two seconds. For example, a first press at 5.0 s allows quitting
        // until just past 7.0 s.
        if (IsTiming)
        {
            if (Time.time - CountDown > 2)
            {
                CountDown = 0;
                IsTiming = false;
            }
        }
    }
}

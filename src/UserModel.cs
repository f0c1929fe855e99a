/*
 * Holds user state: a settable IsAudit flag and share image name, a first-AR-visit flag that goes
 * through PlayerPrefsManager, and a share address built from the resource server path. UpdateValue
 * raises valueUpdateEvent with a key and a value for any listener.
 */
using System;
using FenraTo.UI;

/// <summary>
/// 用户数据模型；属性改变通过valueUpdateEvent通知监听者
/// </summary>
public class UserModel
{
    public event EventHandler<ValueUpdateEvenArgs> valueUpdateEvent;

    /// <summary>
    /// 是否审核中，启动时由版本检测设置
    /// </summary>
    public bool IsAudit { get; set; }

    /// <summary>
    /// 是否第一次打开AR场景；保存在PlayerPrefs中
    /// </summary>
    public bool IsFirstTimeOpenARScene
    {
        get { return PlayerPrefsManager.PlayerPrefsGetBool("IsFirstTimeOpenARScene", true); }
        set { PlayerPrefsManager.PlayerPrefsSetBool("IsFirstTimeOpenARScene", value); }
    }

    /// <summary>
    /// 当前页面的分享图片名称
    /// </summary>
    public string ShareImagesName { get; set; }

    /// <summary>
    /// 分享图片地址
    /// </summary>
    public string ShareImageUrl
    {
        // With no name set, the null name joins as empty and the result is just the server path.
        get { return PathUtil.GetResServerPath() + ShareImagesName; }
    }

    public void UpdateValue(string key, object newValue)
    {
        if (valueUpdateEvent != null)
        {
            valueUpdateEvent(this, new ValueUpdateEvenArgs(key, newValue));
        }
    }
}

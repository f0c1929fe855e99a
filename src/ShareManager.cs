/*
 * Singleton MonoBehaviour that wraps ShareSDK for sharing an image by local file path or by URL.
 * Outside the editor, Awake finds the scene's ShareSDK and registers OnShareResultHandler, which
 * shows a success, failure or cancel notice. Both share methods first check the network and show a
 * Notice001 message; in the editor, ssdk stays unset and no share is sent.
 */
using System.Collections;
using cn.sharesdk.unity3d;
using UnityEngine;
using FenraTo.UI;

public class ShareManager : MonoBehaviour
{



    public ShareSDK ssdk;

    private static ShareManager instance = null;

    public static ShareManager Instance
    {
        get
        {
            if (instance == null)
            {
                // When no instance exists yet, a new GameObject is created; AddComponent runs
                // Awake, which also assigns instance.
                instance = new GameObject("_ShareManager").AddComponent<ShareManager>();

            }
            return instance;
        }
    }
    void Awake()
    {
        // The most recent Awake wins, so a second ShareManager in a scene replaces the static
        // reference.
        instance = this;

        if (!Application.isEditor)
        {
            // Requires a ShareSDK object in the scene; the result handler is attached to that
            // object.
            ssdk = FindObjectOfType<ShareSDK>();
            ssdk.shareHandler = OnShareResultHandler;
        }
    }

 
    public void ShareImage(string imagePath, PlatformType palPlatformType)
    {
        if (GetDeviceInformation.GetNetWoker() == EnumNetworkStatus.No)
        {
            Singleton<UIManager>.Instance.OpenUIAnew(EnumUIType.Notice001, "当前没有网络，请检测网络是否打开！");
        }
        else
        {
            // The "sharing" notice appears before the path checks, so an empty or missing file
            // leaves that notice up with only a warning logged.
            Singleton<UIManager>.Instance.OpenUIAnew(EnumUIType.Notice001, "正在分享图片，请等待....");
            ShareContent content = new ShareContent();

            if (string.IsNullOrEmpty(imagePath))
            {
                Debug.LogWarning("Share image failure! imagePath is null");
                return;
            }

            if (!System.IO.File.Exists(imagePath))
            {
                Debug.LogWarning("Share image failure! imagePath is inexistence  Path: " + imagePath);
                return;
            }


            content.SetImagePath(imagePath);
            content.SetText("melvirio欢迎您！");
            content.SetShareType(ContentType.Image);
            // ssdk is set only outside the editor, so the editor shares nothing, as in
            // ShareImageUrl.
            if (!Application.isEditor)
            {
                ssdk.ShareContent(palPlatformType, content);
            }
        }
    }

    public void ShareImageUrl(string imageUrl, PlatformType palPlatformType)
    {
        if (!Application.isEditor)
        {
            if (GetDeviceInformation.GetNetWoker() == EnumNetworkStatus.No)
            {
                FenraTo.UI.Singleton<UIManager>.Instance.OpenUIAnew(EnumUIType.Notice001, "当前没有网络，请检测网络是否打开！");
            }
            else
            {
                FenraTo.UI.Singleton<UIManager>.Instance.OpenUIAnew(EnumUIType.Notice001, "正在分享图片，请等待....");
                ShareContent content = new ShareContent();

                if (string.IsNullOrEmpty(imageUrl))
                {
                    Debug.LogWarning("Share image failure! imagePath is null");
                    return;
                }
                content.SetUrl(imageUrl);
                // QQ shares receive no text; every other platform gets the welcome text along with
                // the URL and image URL.
                if (palPlatformType != PlatformType.QQ)
                {
                    content.SetText("melvirio欢迎您！");
                }
                content.SetImageUrl(imageUrl);
                ssdk.ShareContent(palPlatformType, content);
                Debug.Log("分享图片路径：" + imageUrl);
            }
        }
        else
        {
            // In the editor, only the URL and platform are logged.
            Debug.Log("Click ShareImageUrl button   imageUrl: " + imageUrl + "  \n PlatformType:" + palPlatformType);
        }


    }
    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Success logs the result table as JSON; Fail prints its "stack" and "msg" entries. Any
        // other state shows no notice.
        if (state == ResponseState.Success)
        {
            print(MiniJSON.jsonEncode(result));
            Singleton<UIManager>.Instance.OpenUIAnew(EnumUIType.Notice001, "分享图片成功！");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            Singleton<UIManager>.Instance.OpenUIAnew(EnumUIType.Notice001, "分享图片失败！");
        }
        else if (state == ResponseState.Cancel)
        {
            Singleton<UIManager>.Instance.OpenUIAnew(EnumUIType.Notice001, "取消分享图片！");
            print("cancel !");
        }
    }
}

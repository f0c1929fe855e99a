/*
 * Reports leaving and returning to the app through UserModel's DetectLeaveApp value, and uses two
 * flags to pair pause and focus callbacks.
 */
using UnityEngine;

/// <summary>
/// 检测离开应用监听
/// </summary>
public class DetectLeaveApp : MonoBehaviour
{
    private UserModel mUserModel;

    private bool isPause;
    private bool isFocus;

    private void Start()
    {
        mUserModel = FenraTo.UI.ModelMgr.Instance.GetModel<UserModel>();
    }

    private void OnEnable()
    {
        isPause = false;
        isFocus = false;
    }

    /// <summary>
    /// The first pause publishes true. A pause while already paused only arms the return.
    /// </summary>
    private void OnApplicationPause()
    {
        if (!isPause)
        {
            mUserModel.UpdateValue(Names.DetectLeaveApp, true);
        }
        else
        {
            isFocus = true;
        }
        isPause = true;
    }

    /// <summary>
    /// After a pause, the first focus call arms isFocus. The next one resets both flags and
    /// publishes false.
    /// </summary>
    private void OnApplicationFocus()
    {
        if (isFocus)
        {
            isPause = false;
            isFocus = false;
            mUserModel.UpdateValue(Names.DetectLeaveApp, false);
        }

        if (isPause)
        {
            isFocus = true;
        }
    }
}

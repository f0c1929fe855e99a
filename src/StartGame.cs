/*
 * Startup bootstrap: Awake fetches UserModel, initializes the persistent coroutine controller, and
 * starts a version check tagged with this object's name. The callback sets IsAudit only when the
 * tag matches, true just for the Audit result. It then loads the Main scene in every case.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour 
{
    private UserModel mUserModel;
    private void Awake()
    {
        mUserModel = FenraTo.UI.ModelMgr.Instance.GetModel<UserModel>();
        FenraTo.UI.DDOLSingleton<FenraTo.UI.CoroutineController>.Instance.Init();
        VersionChecking.Instance.Checking(transform.name, versionCheckingRes);
    }

    private void versionCheckingRes(string callName, EnumVersionCheckingRes res)
    {
        if (callName.Equals(transform.name))
        {
            if (res == EnumVersionCheckingRes.Audit)
            {
                mUserModel.IsAudit=true;
            }
            else
            {
                mUserModel.IsAudit = false;
            }
        }
        // Runs even when the callback's name does not match, so Main loads with IsAudit left
        // unchanged.
        SceneManager.LoadSceneAsync("Main");
    }
}

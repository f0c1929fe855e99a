/*
 * Drives Vuforia image recognition in the AR scene by reacting to keyed value updates from the
 * shared UserModel. Start stops the camera, subscribes the handler and adds a LoadRes component.
 * OpenARDiscern and CloseARDiscern start and stop the camera when their keys arrive. A FoundID
 * update loads content for the recognised id and closes the SceneAR UI. CloseImagesDiscernTarget
 * destroys that content and reopens the UI. The isFocus flag, set along these two paths, and
 * isARDiscern together decide whether a touch triggers autofocus.
 */
using FenraTo.UI;
using UnityEngine;
using Vuforia;

public class ARManager : MonoBehaviour
{
    // 当前场景的用户模型
    private UserModel mUserModel;
    // 加载模型
    private LoadRes loadRes;
    // 模型父节点
    private Transform modelParent;
    // AR是否开启识别
    private bool isARDiscern;
    // 聚焦
    private bool isFocus;
    // 图片模型
    private GameObject model;

    private void Start()
    {
        // The camera starts off, so nothing is recognised until an OpenARDiscern update arrives.
        CameraDevice.Instance.Stop();
        mUserModel = ModelMgr.Instance.GetModel<UserModel>();
        mUserModel.valueUpdateEvent += OnValueUpdateEvenArgs;
        loadRes = gameObject.AddComponent<LoadRes>();
        modelParent = transform.Find("Res");
    }

    private void OnDestroy()
    {
        // Removing the handler added in Start means the shared model never calls into this
        // destroyed component.
        mUserModel.valueUpdateEvent -= OnValueUpdateEvenArgs;
    }

    private void Update()
    {
        ClickFocus();
    }

    /// <summary>
    /// 点击聚焦
    /// </summary>
    private void ClickFocus()
    {
        // Touch focus works while recognition is on or while isFocus is set. isFocus starts false,
        // CloseRes sets it and LoadRes clears it.
        if (!isARDiscern && !isFocus) return;

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                // Only the Began phase of the first touch triggers a single autofocus pass, so
                // holding a finger down does not refocus every frame.
                CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
                print("点击聚焦");
            }
        }
    }

    /// <summary>
    /// 开启AR识别
    /// </summary>
    private void OpenARDiscern()
    {
        CameraDevice.Instance.Start();
        isARDiscern = true;
        Debug.Log("开启AR识别！");
    }

    /// <summary>
    /// 关闭AR识别
    /// </summary>
    private void CloseARDiscern()
    {
        CameraDevice.Instance.Stop();
        isARDiscern = false;
        Debug.Log("关闭AR识别！");
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    /// <param name="resID"></param>
    private void LoadRes(string resID)
    {
        // A second recognition is ignored while a model is held. After CloseRes destroys it,
        // Unity's overloaded null comparison lets the next load through.
        if (model != null) return;
        DiscernInfo info = DiscernInfosDic.Instance.GetInfoBuyId(resID);
        // The share image name is taken from the info before loading, so it is set even when Load
        // returns nothing.
        mUserModel.ShareImagesName = info.Id;
        model = loadRes.Load(info);
        // An unknown id loads nothing, so the AR scene UI stays open.
        if (model != null)
        {
            UIManager.Instance.CloseUI(EnumUIType.SceneAR);
        }
        isFocus = false;
    }

    /// <summary>
    /// 销毁资源
    /// </summary>
    private void CloseRes()
    {
        if (model != null)
        {
            Destroy(model);
            // The SceneAR UI is reopened only if a model existed, but isFocus is set either way.
            UIManager.Instance.OpenUI(EnumUIType.SceneAR);
        }
        isFocus = true;
    }

    /// <summary>
    /// 属性改变
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="value"></param>
    private void OnValueUpdateEvenArgs(object obj, ValueUpdateEvenArgs value)
    {
        switch (value.key)
        {
            case Names.CloseImagesDiscernTarget://关闭目标
                CloseRes();
                break;
            case Names.ResetTargetModel://重置目标
                if (model != null)
                {
                    // Reset acts only on the loaded prefab's child named "Model", returning it to
                    // unit scale, the origin and zero rotation relative to its parent.
                    GameObject images = model.transform.Find("Model").gameObject;
                    if (images != null)
                    {
                        images.transform.localScale = Vector3.one;
                        images.transform.localPosition = Vector3.zero;
                        images.transform.localEulerAngles = Vector3.zero;
                    }
                }
                break;
            case Names.FoundID://识别成功
                // Example: a target name "A12_front" splits into "A12" and "front", and the
                // trimmed "A12" is the id passed to LoadRes.
                string targetName = value.newValue.ToString();
                string[] ts = targetName.Split('_');
                string id = ts[0].Trim();
                print("识别成功！" + id);
                LoadRes(id);
                break;
            case Names.OpenARDiscern:
                OpenARDiscern();
                break;
            case Names.CloseARDiscern:
                CloseARDiscern();
                break;
            default:
                break;
        }
    }

}

/*
 * Turns a DiscernInfo into an instantiated prefab for the AR scene. A ParticularsPanel target
 * loads from "ARPrefabs/Particulars/" and gets a Particulars component carrying its audio path. A
 * Model target loads from "ARPrefabs/Model/" and opens PanelModelUI, passing the id and audio path
 * as arguments. An empty id logs a warning and returns null.
 */
using FenraTo.UI;
using UnityEngine;

public class LoadRes : MonoBehaviour
{

    /// <summary>
    /// 加载资源
    /// </summary>
    /// <param name="info">识别信息</param>
    public GameObject Load(DiscernInfo info)
    {
        if (!string.IsNullOrEmpty(info.Id))
        {
            string resPath = null;
            if (info.TargetType == EnumTargetType.ParticularsPanel)
            {
                resPath = "ARPrefabs/Particulars/" + info.Id;
            }
            else if (info.TargetType == EnumTargetType.Model)
            {
                resPath = "ARPrefabs/Model/" + info.Id;
            }
            //加载游戏对象
            GameObject loadObj = Singleton<ResoucesMgr>.Instance.Load<GameObject>(resPath, true);
            //实例化游戏对象
            GameObject instanceGameObj = GameObject.Instantiate(loadObj);
            if (info.TargetType == EnumTargetType.ParticularsPanel)
            {
                // Example: an AudionPath of "A1" becomes "Audion/A1". PanelModelUI treats
                // "Audion/Null" as meaning no audio.
                string audionPath = "Audion/" + info.AudionPath;
                Particulars particulars = instanceGameObj.AddComponent<Particulars>();
                particulars.AudionPath = audionPath;
                // This panel's Particulars gets isDestroy false, whereas the details copy created
                // by PanelModelUI gets true.
                particulars.isDestroy = false;
            }
            else if (info.TargetType == EnumTargetType.Model)
            {
                // The id and prefixed audio path become PanelModelUI's SceneArgs, at index 0 and
                // index 1.
                UIManager.Instance.OpenUIAnew(EnumUIType.PanelModelUI, info.Id, "Audion/" + info.AudionPath);
            }

            return instanceGameObj;
        }
        Debug.LogWarning("加载模型资源失败！ ID为空");
        return null;
    }

}

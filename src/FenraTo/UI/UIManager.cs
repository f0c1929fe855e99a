/*
 * Opens a screen by creating its prefab through ResoucesMgr, giving it the arguments and parenting
 * it under its layer's root. It records the screen by type, so a second OpenUI does nothing while
 * the first still exists. CloseUI destroys and forgets the recorded object, and OpenUIAnew chains
 * the two to rebuild a screen with new arguments. The layer roots are created together, lazily,
 * under a fresh UIRoot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenraTo.UI
{
    /// <summary>
    /// 界面管理：每种界面最多打开一个，放在所属层级的根节点下
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private Dictionary<EnumUIType, GameObject> openUIs = new Dictionary<EnumUIType, GameObject>();
        private Dictionary<EnumLayerType, Transform> layerRoots = new Dictionary<EnumLayerType, Transform>();

        /// <summary>
        /// 打开界面；已打开时什么都不做
        /// </summary>
        public void OpenUI(EnumUIType uiType, params object[] uiArgs)
        {
            GameObject ui;
            // A screen destroyed with its scene compares equal to null and counts as closed.
            if (openUIs.TryGetValue(uiType, out ui) && ui != null)
            {
                return;
            }
            ui = Singleton<ResoucesMgr>.Instance.CreateGameObject("UIPrefab/" + uiType, true);
            // The prefab needs a BaseUI component, since the layer and the arguments go through
            // it.
            BaseUI baseUI = ui.GetComponent<BaseUI>();
            baseUI.SceneArgs = uiArgs;
            ui.transform.SetParent(GetLayerRoot(baseUI.GetLayerType()));
            openUIs[uiType] = ui;
        }

        /// <summary>
        /// 先关闭再重新打开界面
        /// </summary>
        public void OpenUIAnew(EnumUIType uiType, params object[] uiArgs)
        {
            CloseUI(uiType);
            OpenUI(uiType, uiArgs);
        }

        public void CloseUI(EnumUIType uiType)
        {
            GameObject ui;
            if (openUIs.TryGetValue(uiType, out ui))
            {
                Object.Destroy(ui);
                openUIs.Remove(uiType);
            }
        }

        public void CloseUIAll()
        {
            // The keys are copied first because CloseUI removes entries, which would break a live
            // enumeration of the dictionary.
            foreach (EnumUIType uiType in new List<EnumUIType>(openUIs.Keys))
            {
                CloseUI(uiType);
            }
        }

        /// <summary>
        /// 层级根节点，按EnumLayerType的顺序创建
        /// </summary>
        private Transform GetLayerRoot(EnumLayerType layer)
        {
            Transform root;
            // A missing or destroyed root builds a new UIRoot with every layer and replaces all
            // the entries. This happens, for example, after a scene load destroys the old UIRoot,
            // which is never marked to persist.
            if (!layerRoots.TryGetValue(layer, out root) || root == null)
            {
                Transform uiRoot = new GameObject("UIRoot").transform;
                foreach (EnumLayerType type in System.Enum.GetValues(typeof(EnumLayerType)))
                {
                    Transform layerRoot = new GameObject(type.ToString()).transform;
                    layerRoot.SetParent(uiRoot);
                    layerRoots[type] = layerRoot;
                }
                root = layerRoots[layer];
            }
            return root;
        }
    }
}

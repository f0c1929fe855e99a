/*
 * On start, asks UIManager to open SceneHome and then TipseQuipmentInfo.
 */
using FenraTo.UI;
using UnityEngine;
public class Main : MonoBehaviour
{
    void Start()
    {
        UIManager.Instance.OpenUI(EnumUIType.SceneHome);
        UIManager.Instance.OpenUI(EnumUIType.TipseQuipmentInfo);
    }
}

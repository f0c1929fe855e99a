/*
 * Names for screens, their layers and touch events. UIManager loads each screen from "UIPrefab/"
 * plus its EnumUIType name, so renaming a member changes the prefab path. It also creates the
 * layer roots by walking EnumLayerType in declared order.
 */
namespace FenraTo.UI
{
    /// <summary>
    /// 界面类型，与UIPrefab下的预制体同名
    /// </summary>
    public enum EnumUIType
    {
        SceneHome,
        SceneSetting,
        SceneAR,
        TipseQuipmentInfo,
        PanelAudioGuide,
        PanelHelp,
        PanelAboutUs,
        PanelNotOpened,
        PanelCameraPermissionsGuide,
        PanelList,
        PanelShare,
        PanelModelUI,
        PanelLoading,
        TipsQuitApp,
        TipsDoubleClickEscapeQuitApp,
        Notice001,
    }

    /// <summary>
    /// 界面层级，按顺序绘制，后面的在上层
    /// </summary>
    public enum EnumLayerType
    {
        scene,
        panel,
        Tips,
        Notice,
    }

    /// <summary>
    /// 触摸事件类型
    /// </summary>
    public enum EnumTouchEventType
    {
        OnClick,
    }
}

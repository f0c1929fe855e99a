/// <summary>
/// 全局名称变量
/// </summary>
public class Names
{
    /// <summary>
    /// Keys passed to UserModel.UpdateValue. Listeners match the exact string, so changing a value
    /// cuts off every listener still using the old one.
    /// </summary>
    public const string DoubleClick = "DoubleClick";
    /// <summary>
    /// 关闭图片识别
    /// </summary>
    public const string CloseImagesDiscernTarget = "CloseImagesDiscernTarget";

    /// <summary>
    /// 打开AR识别
    /// </summary>
    public const string OpenARDiscern = "OpenARDiscern";

    /// <summary>
    /// 关闭AR识别界面
    /// </summary>
    public const string CloseARDiscern ="CloseARDiscern";

    /// <summary>
    /// 显示图片识别详情
    /// </summary>
    public const string OpenImagesDiscernTargetDetails = "ShowImagesDiscernTargetDetails";

    /// <summary>
    /// 关闭图片识别详情
    /// </summary>
    public const string CloseImagesDiscernTargetDetails = "CloseImagesDiscernTargetDetails";

    /// <summary>
    /// 关闭目标模型
    /// </summary>
    public const string ResetTargetModel = "ResetTargetModel";

    /// <summary>
    /// 检测APP是否离开
    /// </summary>
    public const string DetectLeaveApp = "DetectLeaveApp";


    /// <summary>
    /// 拖拽事件
    /// </summary>
    public const string DragEvent = "DragEvent";

    /// <summary>
    /// 拖拽时被操作的面板名称
    /// </summary>
    public const string DragClosePanelName = "DragClosePanelName";

    /// <summary>
    /// 图片识别ID
    /// </summary>
    public const string FoundID = "FoundID";
}

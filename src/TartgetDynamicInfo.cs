/// <summary>
/// 识别图动画信息，TartgetDynamicConfig配置的一行
/// </summary>
public struct TartgetDynamicInfo
{
    public string KeyID;
    public string ImgName;
    public string ResID;
    /// <summary>
    /// As plain ints, both size fields read 0 in a row that never sets them.
    /// </summary>
    public int Width;
    public int Height;
}

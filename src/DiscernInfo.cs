/// <summary>
/// 识别目标类型
/// </summary>
public enum EnumTargetType
{
    Default,
    ParticularsPanel,
    Model,
}

/// <summary>
/// 识别图信息，Discern配置的一行
/// </summary>
public struct DiscernInfo
{
    public string Id;
    public string Location;
    /// <summary>
    /// Default is the enum's zero value, so a row that never sets TargetType reads as Default.
    /// </summary>
    public EnumTargetType TargetType;
    public string Name;
    public string EnglishName;
    public string DiscernID;
    public string Des;
    public string AudionPath;
}

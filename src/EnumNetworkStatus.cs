/// <summary>
/// 网络状态
/// </summary>
public enum EnumNetworkStatus
{
    None,
    No,
    Wif,
    Mobile,
}

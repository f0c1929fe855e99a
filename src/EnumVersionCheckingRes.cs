/// <summary>
/// 版本检测结果
/// </summary>
public enum EnumVersionCheckingRes
{
    Error,
    Audit,
    Updat,
    NotUpdat,
}

/// <summary>
/// 版本检测回调
/// </summary>
public delegate void VersionCheckingRes(string callName, EnumVersionCheckingRes res);

namespace FenraTo.Audio
{
    /// <summary>
    /// 音频类型
    /// </summary>
    public enum AudioType
    {
        Background,
        Effect,
    }
}

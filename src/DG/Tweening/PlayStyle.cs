/*
 * Apart from Once, its member names are those of LoopType in DG.Tweening.
 */
namespace DG.Tweening
{
    /// <summary>
    /// 播放方式：Once播放一次，其余无限循环
    /// </summary>
    public enum PlayStyle
    {
        Once,
        Restart,
        Yoyo,
        Incremental,
    }
}

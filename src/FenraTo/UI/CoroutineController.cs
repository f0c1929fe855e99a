namespace FenraTo.UI
{
    /// <summary>
    /// 协程控制器：为不是MonoBehaviour的代码运行协程
    /// </summary>
    public class CoroutineController : DDOLSingleton<CoroutineController>
    {
        /// <summary>
        /// Reached through Instance, which makes the controller before the first scene change.
        /// </summary>
        public void Init()
        {
        }
    }
}

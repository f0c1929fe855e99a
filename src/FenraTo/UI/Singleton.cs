/*
 * Instance builds T with its parameterless constructor on the first read and returns that same
 * object on every later one.
 */
namespace FenraTo.UI
{
    /// <summary>
    /// 单例基类：第一次使用时创建
    /// </summary>
    public abstract class Singleton<T> where T : class, new()
    {
        private static T instance = null;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}

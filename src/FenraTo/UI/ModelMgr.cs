/*
 * Keeps one instance per model type. It is made with the parameterless constructor on the first
 * request and returned from the dictionary on every later call.
 */
using System;
using System.Collections.Generic;

namespace FenraTo.UI
{
    /// <summary>
    /// 数据模型管理：每种模型一个实例
    /// </summary>
    public class ModelMgr : Singleton<ModelMgr>
    {
        private Dictionary<Type, object> models = new Dictionary<Type, object>();

        public T GetModel<T>() where T : class, new()
        {
            object model;
            if (!models.TryGetValue(typeof(T), out model))
            {
                model = new T();
                models.Add(typeof(T), model);
            }
            return (T)model;
        }
    }
}

/*
 * Event data for UserModel's valueUpdateEvent: the key that changed and its new value, both as
 * public fields.
 */
using System;

namespace FenraTo.UI
{
    /// <summary>
    /// 属性改变事件参数
    /// </summary>
    public class ValueUpdateEvenArgs : EventArgs
    {
        public string key;
        public object newValue;

        public ValueUpdateEvenArgs(string key, object newValue)
        {
            this.key = key;
            this.newValue = newValue;
        }
    }
}

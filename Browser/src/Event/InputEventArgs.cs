/*
 * Carries one string as event data; only the constructor sets it, and handlers can read it but not
 * change it.
 */
using System;

namespace Browser.Event
{
    /// <summary>
    ///     验证码事件
    /// </summary>
    public class InputEventArgs : EventArgs
    {
        public InputEventArgs(string code)
        {
            Code = code;
        }

        /// <summary>
        ///     验证码
        /// </summary>
        public string Code { get; private set; }
    }
}

/*
 * Carries the registration code that comes with a successful registration event.
 */
using System;

namespace Browser.Event
{
    /// <summary>
    ///     注册成功事件
    /// </summary>
    public class RegEventArgs : EventArgs
    {
        public RegEventArgs(string regCode)
        {
            RegCode = regCode;
        }

        /// <summary>
        ///     注册码
        /// </summary>
        public string RegCode { get; private set; }
    }
}

/*
 * Event payload holding a single Image for handlers; the constructor stores it and the public
 * setter can replace it later.
 */
using System;
using System.Drawing;

namespace Browser.Event
{
    public class VerifyEventArgs : EventArgs
    {
        public VerifyEventArgs( Image image)
        {           
            this.Image = image;
        }

        private Image _Image;
        /// <summary>
        /// 验证码图片
        /// </summary>
        public Image Image
        {
            get { return _Image; }
            set { _Image = value; } 
        }
    }
}

/*
 * Carries the course page links a page reports once its course list has loaded; the given list
 * object is kept, not copied.
 */
using System;
using System.Collections.Generic;

namespace Browser.Event
{
    /// <summary>
    ///     课程列表加载完成事件
    /// </summary>
    public class CourseEventArgs : EventArgs
    {
        public CourseEventArgs(List<string> courseUrlList)
        {
            CourseUrlList = courseUrlList;
        }

        /// <summary>
        ///     课程链接集合
        /// </summary>
        public List<string> CourseUrlList { get; private set; }
    }
}

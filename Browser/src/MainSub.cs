/*
 * Names the main window's sub-pages; Unknow, the first, is the default.
 */
namespace Browser
{
    /// <summary>
    ///     主界面的子页面
    /// </summary>
    public enum MainSub
    {
        Unknow,
        Login,
        Index,
        CourseList,
        HomeworkList
    }
}

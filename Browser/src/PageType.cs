namespace Browser
{
    /// <summary>
    ///     网页类型
    /// </summary>
    public enum PageType
    {
        Main,
        Integral
    }
}

/// <summary>
/// 文字颜色
/// </summary>
public enum Colors
{
    white,
    purple
}

/// <summary>
/// 富文本颜色工具
/// </summary>
public static class ColorTools
{
    private static readonly string[] mColorHex = { "#FFFFFF", "#A020F0" };

    /// <summary>
    /// 给文字加上颜色标签
    /// </summary>
    public static string SetMsgColor(Colors color, string msg)
    {
        return "<color=" + mColorHex[(int)color] + ">" + msg + "</color>";
    }
}

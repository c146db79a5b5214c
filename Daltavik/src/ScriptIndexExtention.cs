/*
 * Lets a ScriptIndex value be read as its int column number.
 */
using Daltavik.Story;

public static class ScriptIndexExtention
{
    /// <summary>
    /// シナリオの列番号を取得
    /// </summary>
    public static int ToInt(this ScriptIndex index)
    {
        return (int)index;
    }
}

/*
 * Formats a number of seconds as a time string through GameUtils.toTimeFormat.
 */
using UnityEngine;

public static class FloatExtention
{
    /// <summary>
    /// 秒数を時間表記に変換
    /// </summary>
    /// <param name="time">秒数</param>
    public static string toTimeString(this float time)
    {
        float src = time;
        // An input of exactly 1e+09 is formatted as 0 instead.
        if(time == 1e+09f)
        {
            src = 0;
        }
        return GameUtils.toTimeFormat(src);
    }
}

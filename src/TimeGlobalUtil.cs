/*
 * Static helpers for time and text. They throttle clicks, turn date strings into milliseconds or
 * seconds counted from DateTime's zero tick, and format a countdown or a millisecond timestamp.
 * They also convert between Unix-second stamps and local DateTime, cut a string to a UTF-8 byte
 * limit and turn back two HTML entities. The string-based countdown overloads parse both ends with
 * GetTimeSeconds, so the shared time origin cancels out.
 */
using System;
using System.Text;
using UnityEngine;
using LogicEngine.Managers.Helper;

/// <summary>
/// 全局时间工具类
/// </summary>
public class TimeGlobalUtil
{
    /// <summary>
    /// This value is shared by every caller, so the throttle works across the whole app and not per
    /// button.
    /// </summary>
    public static long preClickTime = 0;
    /// <summary>
    /// 1s正常安全点击事件
    /// </summary>
    public static bool isNormalClick(long normalGapTime = 1000)
    {
        long nowClickTime = System.Convert.ToInt64(new TimeSpan(System.DateTime.Now.Ticks).TotalMilliseconds);

        long testDur = nowClickTime - preClickTime;
        // Only an accepted click moves preClickTime. Example with the 1000 ms default: clicks at
        // 0, 400 and 1100 ms give true, false and true.
        if (testDur < normalGapTime)
        {
            return false;
        }
        else
        {
            preClickTime = nowClickTime;
            return true;
        }
    }

    public static long GetTimeMilliseconds(string time)
    {
        System.DateTime dateTime;
        // On a parse failure dateTime stays DateTime.MinValue and the result is 0.
        DateTime.TryParse(time, out dateTime);
        return Convert.ToInt64(new TimeSpan(dateTime.Ticks).TotalMilliseconds);
    }

    public static string GetTimeGap(long nowTimeSec, long endTimeSec)
    {
        long subTimeSec = endTimeSec - nowTimeSec;
        // When the end is already past, the gap is clamped to zero and every part reads 0.
        subTimeSec = subTimeSec < 0 ? 0 : subTimeSec;
        int day = (int)(subTimeSec / 86400);                    //相差的天数
        // Example: 90061 seconds gives day 1, then 1501 minutes minus 1440 = 61, so hour 1, minute
        // 1501 % 60 = 1, second 1, which is "1天1时1分1秒".
        int hour = (int)((subTimeSec / 60 - day * 24 * 60) / 60);    //相差的小时数
        int minute = (int)((subTimeSec / 60) % 60);        //相差的分钟数
        int second = (int)(subTimeSec % 60);                   //相差的秒数


        return day + "天" + hour + "时" + minute + "分" + second + "秒";
    }
    public static string GetTimeTransformation(string TimeMillisecond_str)
    {
        long milliseconds = long.Parse(TimeMillisecond_str);
        milliseconds = milliseconds < 0 ? 0 : milliseconds;
        //得到总秒
        long totalSeconds = milliseconds / 1000;
        //得到具体时间 再格式化
        DateTime dateTime = System.DateTime.Parse(System.DateTime.Now.ToString("1970-01-01 00:00:00")).AddSeconds(totalSeconds);
        dateTime = dateTime.ToLocalTime();

        return dateTime.Year + "-" + FillFoTwo(dateTime.Month.ToString()) + "-" + FillFoTwo(dateTime.Day.ToString()) + " " + FillFoTwo(dateTime.Hour.ToString()) + ":" + FillFoTwo(dateTime.Minute.ToString()) + ":" + FillFoTwo(dateTime.Second.ToString());
    }

    public static string FillFoTwo(string str)
    {
        // Pads a single character to two, so 5 becomes "05"; longer or empty strings are returned
        // unchanged.
        if (str.Length == 1)
        {
            return "0" + str;
        }
        else
        {
            return str;
        }
    }

    public static string GetTimeGap(long nowTimeSec, string endTime)
    {
        long endTimeSec = GetTimeSeconds(endTime);
        return GetTimeGap(nowTimeSec, endTimeSec);
    }

    public static string GetTimeGap(string nowTime, string endTime)
    {
        long nowTimeSec = GetTimeSeconds(nowTime);
        long endTimeSec = GetTimeSeconds(endTime);
        return GetTimeGap(nowTimeSec, endTimeSec);
    }

    public static long GetTimeSeconds(string time)
    {
        return GetTimeMilliseconds(time) / 1000;
    }

    /// <summary>
    /// 字符串的截取。
    /// </summary>
    /// <param name="RawString">原字符串</param>
    /// <param name="Length">截取的字符串长度</param>
    public static string subString(string RawString, int Length, string defaultTailEnd = "")
    {

        // Length is a UTF-8 byte limit, not a character count.
        if (Encoding.UTF8.GetByteCount(RawString) <= Length)
        { return RawString; }

        // Keeps the longest prefix of at least one character that fits the byte limit, and the
        // tail is not counted against it. Example: "héllo" with limit 3 gives "hé", since é takes
        // two bytes.
        for (int i = RawString.Length - 1; i > 0; i--)
        {
            if (Encoding.UTF8.GetByteCount(RawString.Substring(0, i)) <= Length)
                return RawString.Substring(0, i) + defaultTailEnd;
        }

        // When not even one character fits, only the tail is returned.
        return defaultTailEnd;
    }
    /// <summary>
    /// 解码
    /// </summary>
    public static string DecodeHtml(string source)
    {
        if (string.IsNullOrEmpty(source))
        {
            return string.Empty;
        }
        // Only &gt; and &lt; are decoded; any other entity stays as it is.
        return source.Replace(@"&gt;", ">").Replace(@"&lt;", "<");
    }
    /// <summary>
    /// 时间戳（秒，10位数）
    /// </summary>
    public static DateTime GetTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros turns seconds into ticks, since one second is 10,000,000 ticks, so
        // "1" adds one second to the local epoch.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);

        return dtStart.Add(toNow);
    }
    /// <summary>
    /// datatime 转时间戳（秒，10位数）
    /// </summary>
    public static int ConvertDateTimeInt(System.DateTime time)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // The cast to int holds second counts only up to int.MaxValue.
        return (int)(time - dtStart).TotalSeconds;
    }

    /// <summary>
    /// 当前时间格式化成字符串。
    /// </summary>
    public static string GetDateTimeByIndieFormat()
    {
        DateTime dtTime = System.DateTime.Now;
        // The parts are not zero-padded, so different times can give the same string.
        return string.Format("{0}{1}{2}_{3}{4}{5}", dtTime.Year, dtTime.Month, dtTime.Day, dtTime.Hour, dtTime.Minute, dtTime.Second);
    }
}

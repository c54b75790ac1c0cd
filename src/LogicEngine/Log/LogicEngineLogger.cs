/*
 * Formats log messages with a tag, level, local timestamp and caller label, then writes them to
 * the Unity console at the matching severity. Log, Warning and Error all pass through SpewLog,
 * which filters on the shared LOG_LEVEL before formatMsg builds the line. LOG_TAG and LOG_LEVEL
 * are public static fields, so any caller can change the prefix or the filtering at run time.
 */
using System;

namespace LogicEngine.Log
{
    public static class LogicEngineLogger
    {
        public static string LOG_TAG = "pszs";
        public static LogLevel LOG_LEVEL;

        public static void Log(object message, object callerObj = null)
        {
            SpewLog(LogLevel.DEBUG, message, callerObj);
        }

        public static void Warning(object message, object callerObj = null)
        {
            SpewLog(LogLevel.WARN, message, callerObj);
        }

        public static void Error(object message, object callerObj = null)
        {
            SpewLog(LogLevel.ERROR, message, callerObj);
        }

        /// <summary>
        /// Keeps the text after the last backslash, up to its first dot. For example
        /// "Assets\Scripts\Foo.cs" gives "Foo". Input with no backslash is used whole, and null
        /// input throws.
        /// </summary>
        public static string getClassScriptName(string classInfo)
        {
            string resultStr = classInfo;
            string[] classStr = classInfo.Split('\\');
            if (classStr != null && classStr.Length > 0)
            {
                string[] scriptStr = classStr[classStr.Length - 1].Split('.');
                if (scriptStr != null && scriptStr.Length > 0)
                {
                    resultStr = scriptStr[0];
                }
            }
            return resultStr;
        }

        private static void SpewLog(LogLevel logLevel, object messageString, object obj)
        {
            // Drops messages whose level sorts below LOG_LEVEL in the enum order. The NONE check
            // then silences all output, wherever NONE sits in that order.
            if (logLevel < LOG_LEVEL)
                return;
            if (LOG_LEVEL == LogLevel.NONE)
                return;
            if (messageString == null)
                return;

            // Logger format
            string logStr = formatMsg(logLevel, messageString, obj);

            // Levels other than DEBUG, WARN and ERROR are formatted but never written.
            switch (logLevel)
            {
                case LogLevel.DEBUG:
                    UnityEngine.Debug.Log(logStr);
                    break;
                case LogLevel.WARN:
                    UnityEngine.Debug.LogWarning(logStr);
                    break;
                case LogLevel.ERROR:
                    UnityEngine.Debug.LogError(logStr);
                    break;
                default:
                    break;
            }
        }

        public static string getCurDateTime
        {
            get
            {
                // Uses the local clock, to the second.
                return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        private static string formatMsg(LogLevel logLevel, object messageString, object obj)
        {
            if (messageString == null)
            {
                return string.Empty;
            }
            string result = string.Empty;

            string warpInfo = "null";
            try
            {
                // A string caller is used as its own label. Any other caller gives its full type
                // name, and a null caller gives "null".
                if (obj != null)
                {
                    if (obj.GetType().FullName != "System.String")
                    {
                        warpInfo = obj.GetType().FullName;
                    }
                    else
                    {
                        warpInfo = obj.ToString();
                    }
                }
                else
                {
                    warpInfo = "null";
                }
                // Produces "[tag] [level] [time] label : message" plus a trailing newline.
                result = string.Format("[{0}] [{1}] [{2}] {3} : {4}\n", LOG_TAG, logLevel, getCurDateTime, warpInfo, messageString.ToString());
            }
            catch (Exception e)
            {
                // If the message's ToString throws, the exception text is logged in place of the
                // message.
                result = e.ToString();
            }

            return result;
        }
    }
}

/*
 * Log levels ordered by severity, with NONE as the last value after ERROR.
 */
namespace LogicEngine.Log
{
    /// <summary>
    /// 日志级别，按严重程度从低到高
    /// </summary>
    public enum LogLevel
    {
        DETAIL,
        LOG,
        DEBUG,
        WARN,
        ERROR,
        NONE,
    }
}

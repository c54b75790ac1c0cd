/*
 * Forwards every Unity log message to mShowLogEvent subscribers while the component is enabled.
 * Unsubscribing in OnDisable stops callbacks to a disabled or destroyed component.
 */
using UnityEngine;

/// <summary>
/// 接收引擎的每条日志，通过mShowLogEvent转发
/// </summary>
public class OutLog : MonoBehaviour
{
    public event Application.LogCallback mShowLogEvent;

    void OnEnable()
    {
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (mShowLogEvent != null)
        {
            mShowLogEvent(logString, stackTrace, type);
        }
    }
}

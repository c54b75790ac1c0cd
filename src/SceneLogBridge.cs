/*
 * Forwards log events from an OutLog component on the same object to an on-screen log panel. It
 * creates the panel on the first event and reuses it until SceneLogMono's close button clears the
 * stored reference.
 */
using UnityEngine;

public class SceneLogBridge : MonoBehaviour
{
    public static SceneLogBridge mScenelog = null;
    private OutLog mOutLog;
    public GameObject mSceneObjct
    {
        get;
        set;
    }

    // Use this for initialization
    void Start()
    {
        // The first bridge to start becomes the static instance that SceneLogMono uses to clear
        // the panel reference.
        if (mScenelog == null)
        {
            mScenelog = this;
        }

        mOutLog = gameObject.GetComponent<OutLog>();
        if (mOutLog)
        {
            mOutLog.mShowLogEvent += OnShowLogEvent;
        }
    }

    void OnShowLogEvent(string logString, string stackTraceStr, LogType type)
    {
        Debug.LogError("Call me");
        if (mSceneObjct == null)
        {
            mSceneObjct = UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.PopSceneLogPanel, true);
        }
        mSceneObjct.GetComponent<SceneLogMono>().OnShowLogEvent(logString, stackTraceStr, type);
    }
}

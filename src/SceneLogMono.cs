/*
 * Log panel that clones a Text for each forwarded log entry, colours the clone by log type and
 * keeps at most ten entries by destroying the oldest. One button closes the panel and clears the
 * bridge's reference, so the next log builds a new panel. The other button destroys every entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using LogicEngine;
using System.Collections.Generic;



public class SceneLogMono : PanelUI_Base
{
    private SceneLogBridge mSceneLog;
    public Text mScenceLogText;
    public Color mLogColor;
    public Color mErrorColor;
    public Color mWarnColor;
    /// <summary>
    /// Adding an eleventh entry destroys the first, so the list never holds more than ten.
    /// </summary>
    private const int mTextCount = 10;
    public Button mCloseBtn;
    public Button mClearConsiveBtn;

    private List<Text> mTextList = new List<Text>();

    #region 初始化资源--------->2

    protected override void _Init_AttributeResume()
    {
        // Relies on SceneLogBridge having started first, since the close button later clears that
        // bridge's panel reference.
        mSceneLog = SceneLogBridge.mScenelog;
        UGUIEventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseLogPanelClick;
        UGUIEventTriggerListener.Get(mClearConsiveBtn.gameObject).onClick = OnClearConsiveBtnClick;
    }


    #endregion
    public void OnShowLogEvent(string logString, string stackTraceStr, LogType type)
    {
        // Each clone is activated and placed under the same parent as the source Text, at unit
        // scale.
        Text debugText = UnityEngine.Object.Instantiate(mScenceLogText);
        debugText.gameObject.SetActive(true);
        debugText.transform.parent = mScenceLogText.transform.parent;
        debugText.transform.localScale = Vector3.one;

        mTextList.Add(debugText);
        if (mTextList.Count > mTextCount)
        {
            UnityEngine.Object.DestroyImmediate(mTextList[0].gameObject);
            mTextList.Remove(mTextList[0]);
        }
        // Errors and exceptions get mErrorColor, warnings get mWarnColor, and logs and asserts get
        // mLogColor. Any other value keeps the cloned colour.
        switch (type)
        {
            case LogType.Error:
                debugText.color = mErrorColor;
                break;
            case LogType.Assert:
                debugText.color = mLogColor;
                break;
            case LogType.Warning:
                debugText.color = mWarnColor;
                break;
            case LogType.Log:
                debugText.color = mLogColor;
                break;
            case LogType.Exception:
                debugText.color = mErrorColor;
                break;
            default: break;
        }
        debugText.text = "crash  Content-->" + logString + "\n crash type -->" + type.ToString() + "\n crash stackTrace---->" + stackTraceStr;
    }

    private void OnCloseLogPanelClick(GameObject go)
    {
        // Clearing the reference makes the bridge show a fresh panel on the next log event.
        mSceneLog.mSceneObjct = null;
        UGUIPanelUIManager.instance.CloseUIPanel(this.gameObject);
    }
    private void OnClearConsiveBtnClick(GameObject go)
    {
        for (int i = 0; i < mTextList.Count; i++)
        {
            UnityEngine.Object.DestroyImmediate(mTextList[i].gameObject);
        }
        // Entries are destroyed immediately and the list is emptied, so the ten-entry cap counts
        // from zero again.
        mTextList.Clear();
    }
}

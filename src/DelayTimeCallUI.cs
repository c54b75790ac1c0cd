using UnityEngine;

/// <summary>
/// 当游戏出错后，呼唤正确选项
/// </summary>
public class DelayTimeCallUI : MonoBehaviour {

    string mPanelName = string.Empty;

    void Start()
    {

    }

    public void OnCallHospitionEvent(string name)
    {
        mPanelName = name;
        // The panel opens 5 seconds later; a second call within that window starts the wait
        // again, and only the last name given is opened.
        CancelInvoke("DelayCallEvent");
        Invoke("DelayCallEvent", 5f);
    }

    void DelayCallEvent ()
    {
        if(!string.IsNullOrEmpty(mPanelName))
        {
            UGUIPanelUIManager.instance.ShowUIPanel(mPanelName, Vector3.zero, true);
        }
    }

}

/*
 * Phone keypad panel for the emergency call step. All twelve key buttons share OnNumberClick,
 * which appends each key's label to mTopLabel. The delete button clears the whole number. The call
 * button compares the number with four fixed values, and only "120" moves on, opening the final
 * score panel and closing this one. For other numbers a tip is shown and the dialled number stays.
 * mPhoneBtn toggles the keypad container.
 */
using UnityEngine;
using UnityEngine.UI;

public class CallHospitalMono : PanelUI_Base
{

    public GameObject mNumberOne;
    public GameObject mNumberTwo;
    public GameObject mNumberThree;

    public GameObject mNumberFour;
    public GameObject mNumberFive;
    public GameObject mNumberSix;

    public GameObject mNumberSevan;
    public GameObject mNumberEight;
    public GameObject mNumberNine;

    public GameObject mNumberZero;
    public GameObject mNumberMi;
    public GameObject mNumberJing;


    public GameObject mNumberCall;
    public GameObject mNumberDelete;


    public GameObject mPhoneBtn;

    public GameObject mPhoneNumberContain;

    public Text mTopLabel;
    /// <summary>
    /// Starts false, so the first press of the phone button shows the container; the flag is
    /// tracked here rather than read from the container.
    /// </summary>
    bool hasShow;
    protected override void _Init_AttributeResume()
    {
        
        UGUIEventTriggerListener.Get(mNumberOne).onClick = OnNumberClick;
        UGUIEventTriggerListener.Get(mNumberTwo).onClick = OnNumberClick;
        UGUIEventTriggerListener.Get(mNumberThree).onClick = OnNumberClick;

        UGUIEventTriggerListener.Get(mNumberFour).onClick = OnNumberClick;
        UGUIEventTriggerListener.Get(mNumberFive).onClick = OnNumberClick;
        UGUIEventTriggerListener.Get(mNumberSix).onClick = OnNumberClick;

        UGUIEventTriggerListener.Get(mNumberSevan).onClick = OnNumberClick;
        UGUIEventTriggerListener.Get(mNumberEight).onClick = OnNumberClick;
        UGUIEventTriggerListener.Get(mNumberNine).onClick = OnNumberClick;

        UGUIEventTriggerListener.Get(mNumberZero).onClick = OnNumberClick;
        UGUIEventTriggerListener.Get(mNumberMi).onClick = OnNumberClick;
        UGUIEventTriggerListener.Get(mNumberJing).onClick = OnNumberClick;

        UGUIEventTriggerListener.Get(mNumberCall).onClick = OnNumberCallClick;
        UGUIEventTriggerListener.Get(mNumberDelete).onClick = OnNumberDelete;

        UGUIEventTriggerListener.Get(mPhoneBtn).onClick = OnPhoneClick;


        _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.EmergencyCall);

    }


    void OnPhoneClick(GameObject go)
    {
        hasShow = !hasShow;
        mPhoneNumberContain.gameObject.SetActive(hasShow);
    }


    void OnNumberClick(GameObject go)
    {
        // The key's label must be the Text on its first child; pressing "1", "2", "0" builds
        // "120".
        mTopLabel.text += go.transform.GetChild(0).GetComponent<Text>().text;


        // If the key label is not empty the text is non-empty after appending, so the delete
        // button appears after any key press.
        if (!string.IsNullOrEmpty(mTopLabel.text))
        {
            mNumberDelete.SetActive(true);
        }
    }

    void OnNumberCallClick(GameObject go)
    {
        // Exact string match, so "1200" or a number with spaces falls to the empty-number tip.
        if (mTopLabel.text.Equals("110"))
        {
            MessageBox.showTips("匪警电话");
        }
        else if (mTopLabel.text.Equals("119"))
        {
            MessageBox.showTips("火警电话");
        }
        else if (mTopLabel.text.Equals("120"))
        {
            UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.Panel_FinishScore, Vector3.zero, true);
            call_back_closeSelf(selfKeyName);
        }
        else if (mTopLabel.text.Equals("122"))
        {
            MessageBox.showTips("道路交通事故电话");
        }
        else
        {
            MessageBox.showTips("拨打的电话是空号");
        }
    }

    void OnNumberDelete(GameObject go)
    {
        // Clears every digit at once, and go, the delete button, hides itself until the next key
        // press.
        mTopLabel.text = string.Empty;
        go.SetActive(false);
    }
}

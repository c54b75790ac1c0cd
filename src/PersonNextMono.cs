/*
 * Panel that checks whether the injured person is conscious. "Understand" counts three mistakes,
 * opens the transmit panel and closes. "Not understand" sends the REQUEST_Bandage notification and
 * closes. OnNextBtnClick scores by mSelectPerson before requesting the bandage step.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
public class PersonNextMono : PanelUI_Base {

    public GameObject mUnderstandBtn;
    public GameObject mNotUnderstandBtn;
    public GameObject mNextBtn;
    public enum SelectPersonHrutType
    {
        PersonWrong,
        PersonTrue,
        PersonNotSelect
    }

    /// <summary>
    /// Starts unselected, which OnNextBtnClick treats as the costliest case.
    /// </summary>
    public SelectPersonHrutType mSelectPerson = SelectPersonHrutType.PersonNotSelect;


    protected override void _Init_AttributeResume()
    {
        base._Init_AttributeResume();

        UGUIEventTriggerListener.Get(mUnderstandBtn).onClick = OnUnderstandClick;
        UGUIEventTriggerListener.Get(mNotUnderstandBtn).onClick = OnNotUnderstandClick;

        _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.CheckSanity);

    }

    void OnUnderstandClick(GameObject go)
    {

        // Three of the six allowed mistakes: with no earlier errors the score drops to 100 - 3/6 *
        // 100 = 50.
        for (int i = 0; i < 3; i++)
        {
            _Singleton<ScoreSingleManager>.Instance.ChoseWroneScroe();
        }

        UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.Panel_WaysToTransmit, Vector3.zero, true);

        call_back_closeSelf(selfKeyName);
    }

    void OnNotUnderstandClick(GameObject go)
    {
        Facade.Instance.SendNotification(MainNotes.REQUEST_Bandage);
        call_back_closeSelf(selfKeyName);
    }

    void OnNextBtnClick(GameObject go)
    {

        // The unselected case counts three mistakes and opens the transmit panel, then returns
        // without closing this panel or requesting the bandage step.
        if (mSelectPerson == SelectPersonHrutType.PersonNotSelect)
        {
            for (int i = 0; i < 3; i++)
            {
                _Singleton<ScoreSingleManager>.Instance.ChoseWroneScroe();
            }

            UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.Panel_WaysToTransmit, Vector3.zero, true);
            return;
        }
        else if(mSelectPerson == SelectPersonHrutType.PersonWrong)
        {
            _Singleton<ScoreSingleManager>.Instance.ChoseWroneScroe();
        }

        // FromNameToGetObjcet returns null for a name missing from the model list.
        AllModelData.instance.FromNameToGetObjcet("zhuiloushoushang").GetComponent<PersonHrutMono>().enabled = false;
        Facade.Instance.SendNotification(MainNotes.REQUEST_Bandage);
        call_back_closeSelf(selfKeyName);

    }

}

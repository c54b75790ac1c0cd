/*
 * Panel asking whether to bandage the injured person. Choosing to bandage opens the BandageNext
 * panel and stores it on the mediator, where SelectModelForPerson later reads it. It also shows
 * the "SelectModelForPerson" model from the "baozha" props and closes this panel. Declining counts
 * one mistake, opens the transmit panel and closes.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
public class PersonBandageMono : PanelUI_Base
{

    public GameObject mBandageBtn;

    public GameObject mNotBandageBtn;

    MainMediator ins_MainMediator;
    protected override void _Init_AttributeResume()
    {
        base._Init_AttributeResume();

        UGUIEventTriggerListener.Get(mBandageBtn).onClick = OnBandageClick;
        UGUIEventTriggerListener.Get(mNotBandageBtn).onClick = OnNotBandageClick;

        // The mediator is fetched by name from the PureMVC facade and is null if none is
        // registered under that name.
        ins_MainMediator = Facade.Instance.RetrieveMediator(MainMediator.NAME) as MainMediator;

        
        _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.WhetherCatagma);
    }

    void OnBandageClick(GameObject go)
    {

        // This must be stored before any prop is clicked, because SelectModelForPerson looks the
        // panel up through the mediator.
        ins_MainMediator._BandageNextPanel = UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.Panel_BandageNext, Vector3.zero, true);
        AllModelData.instance.GetPropListObject("baozha", "SelectModelForPerson");

        call_back_closeSelf(selfKeyName);
    }

    void OnNotBandageClick(GameObject go)
    {
        _Singleton<ScoreSingleManager>.Instance.ChoseWroneScroe();

        UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.Panel_WaysToTransmit, Vector3.zero, true);

        call_back_closeSelf(selfKeyName);
    }

}

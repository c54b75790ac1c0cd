/*
 * Panel that checks the items the player picked before bandaging. SelectModelForPerson fills
 * mAddObectToHand with object names. When the next button is clicked, the list must hold at least
 * two names, one of them "bengdai". Each "bomuban" or "suliaoguan" present then counts one
 * mistake. After that the panel shows the "baozha" model, disables colliders on the bandage props
 * and closes.
 */
using UnityEngine;

public class BandageNextMono : PanelUI_Base
{

    public GameObject mBandageNextBtn;

    public System.Collections.Generic.List<string> mAddObectToHand = new System.Collections.Generic.List<string>();

    protected override void _Init_AttributeResume()
    {
        base._Init_AttributeResume();

        UGUIEventTriggerListener.Get(mBandageNextBtn).onClick = OnBandageNextClick;


        _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.FindPropFodder);
    }


    void OnBandageNextClick(GameObject go)
    {
        // SelectModelForPerson adds each name only once, so this requires two different items.
        if(mAddObectToHand.Count < 2)
        {
            MessageBox.showTips("请选择超过两个物体");
            return;
        }

        if(!mAddObectToHand.Contains("bengdai"))
        {
            MessageBox.showTips("请选择绳索");
            return;
        }

        for (int i = 0; i < mAddObectToHand.Count; i++)
        {
            // Each of these names can appear once, so this loop adds at most two mistakes.
            if (mAddObectToHand[i] == "bomuban" || mAddObectToHand[i] == "suliaoguan")
            {
                _Singleton<ScoreSingleManager>.Instance.ChoseWroneScroe();
            }
        }

        AllModelData.instance.GetSelectListObject("baozha");

        // Stops the shown bandage prop from taking further clicks.
        AllModelData.instance.FromNameToSetBoxcollideProp("baozha", false);
        call_back_closeSelf(selfKeyName);
    }

}

/*
 * Panel that plays the CheckInJury voice prompt after base initialisation.
 */
using UnityEngine;

public class CheckInjuryMono : PanelUI_Base
{

    protected override void _Init_AttributeResume()
    {
        base._Init_AttributeResume();
        _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.CheckInJury);
    }

}

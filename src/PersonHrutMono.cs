/*
 * Drives the opening scene with the injured person. Start moves "TargetCenter" under the person's
 * mesh and plays CarelessEvent. It then waits for the length of the "Take 001" clip before making
 * the mesh clickable and showing the check-injury panel. A click shows a tip, disables the mesh's
 * BoxCollider so it reacts once, closes that panel and opens the understanding panel 2 s later.
 */
using UnityEngine;

public class PersonHrutMono : MonoBehaviour {

    GameObject mPersonTips;

    public GameObject mManMeshGo;

    GameObject _CheckInjuryPanel;

    void Start()
    {
        GameObject targetCenter = GameObject.Find("TargetCenter");
        targetCenter.transform.SetParent(mManMeshGo.transform);
        // position is in world space, so this places the target at the world origin, while the
        // rotation reset is local to the mesh.
        targetCenter.transform.position = Vector3.zero;
        targetCenter.transform.localEulerAngles = Vector3.zero;

        // The delay equals the clip length, so the person can only be clicked after the animation
        // has run.
        Invoke("AddEventListenToPeopClick", gameObject.transform.GetComponent<Animation>().GetClip("Take 001").length);
        _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.CarelessEvent);
    }

    void AddEventListenToPeopClick()
    {
        UGUIEventTriggerListener.Get(mManMeshGo).onClick = OnPeopleClick;
        _CheckInjuryPanel = UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.Panel_CheckInjuryUI, true);
    }

    void OnPeopleClick(GameObject go)
    {
        MessageBox.showTips("身体无动弹");
        mManMeshGo.GetComponent<BoxCollider>().enabled = false;

        // Unity's object check is false for a null or destroyed panel, so this skips closing a
        // panel that is already gone.
        if(_CheckInjuryPanel)
         UGUIPanelUIManager.instance.CloseUIPanel(_CheckInjuryPanel);

        Invoke("ShowUnderstandingPanel", 2f);

    }

    void ShowUnderstandingPanel()
    {
        UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.Panel_UnderstandingUI, Vector3.zero, true);
    }
}

/*
 * On Start, points the camera at posVec and plays the MedicalTreatment prompt; once the "Take 001"
 * animation is no longer playing, it opens the transmit panel a single time.
 */
using UnityEngine;

public class BaoZhaAnimtion : MonoBehaviour {

    public Animation anim;

    public GameObject posVec;

    /// <summary>
    /// Cleared after the first opening, so later frames do not open the panel again.
    /// </summary>
    bool hasPlay = true;

    void Start()
    {
        Camera.main.GetComponent<TouchCamera>().SetPointObject(posVec);
        _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.MedicalTreatment);
    }

    void Update()
    {
        if (!anim.IsPlaying("Take 001") && hasPlay)
        {
            UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.Panel_WaysToTransmit, Vector3.zero, true);
            hasPlay = false;
        }
    }

}

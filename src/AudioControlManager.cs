/*
 * Plays voice prompts by matching an enum value's name to a clip name. On_Start calls
 * InitInstance, which finds the GameObject named "Audio" and takes its AllAudioMono clip list and
 * its AudioSource. OnPlayAudioFromByName scans that list for the first clip whose name equals the
 * enum's text and plays it on the one shared source, replacing whatever clip was playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioControlManager : _Singleton<AudioControlManager> {

    private List<AudioClip> audioList = new List<AudioClip>();

    public enum AudioTypeName 
    {
        None,
        CarelessEvent,
        CheckInJury,
        CheckSanity,
        WhetherCatagma,
        FindPropFodder,
        MedicalTreatment,
        WhetherMethodShipment,
        WhetherMethodConveyance,
        WayWithLaw,
        WayDoublePull,
        WayPintoMethod,
        EmergencyCall,
        FailureOfPersonnel,
        SuccessFamily
    }

    public AudioTypeName mAudioTypeName;
    AudioSource mAudioSource;

    public void InitInstance() 
    {

        GameObject tempAudio = GameObject.Find("Audio");

        audioList = tempAudio.GetComponent<AllAudioMono>().audioList;

        mAudioSource = tempAudio.GetComponent<AudioSource>();

    }

    protected override void On_Start()
    {
        InitInstance();
    }

    public void OnPlayAudioFromByName(AudioTypeName audioTypeName)
    {
        // Recorded even when no matching clip exists.
        this.mAudioTypeName = audioTypeName;

        //播放赋值语音
       AudioClip playerAudio = null;

        for (int i = 0; i < audioList.Count; i++)
        {

            // The match is an exact, case-sensitive comparison, so WayDoublePull needs a clip
            // named exactly "WayDoublePull".
            if (audioList[i].name.Equals(audioTypeName.ToString()))
            {
                playerAudio = audioList[i];
                break;
            }
        }

        // When no clip matches, an error is logged and the source keeps its current clip and
        // playback.
        if (playerAudio == null)
        {
            Debug.LogError("没有该类型的语音");
            return;
        }
        mAudioSource.clip = playerAudio;
        mAudioSource.Play();
    }

}

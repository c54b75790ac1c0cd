/*
 * Final result panel. On init it shows the score from ScoreSingleManager, hides both outcome
 * objects, then shows either the success or the failure object with its matching voice prompt. The
 * quit button calls Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinisTaskScoreMono : PanelUI_Base
{

    public Text mFinshScore;

    public GameObject mFailToSave;
    public GameObject mScussToSave;

    public GameObject mQuitGame;

    protected override void _Init_AttributeResume()
    {
        base._Init_AttributeResume();
        OnGetScore();

        UGUIEventTriggerListener.Get(mQuitGame).onClick = OnQuitGameClick;
    }

    void OnQuitGameClick(GameObject go)
    {
        // Application.Quit has no effect when running in the Unity editor.
        Application.Quit();
    }


    void OnGetScore()
    {
        mFinshScore.text = _Singleton<ScoreSingleManager>.Instance.GetScoreNumber().ToString();
        mFailToSave.SetActive(false);
        mScussToSave.SetActive(false);

        // Compares the displayed text. The score is 100 only with zero mistakes; one mistake
        // already gives 83, which shows the failure object.
        if (!mFinshScore.text.Equals("100"))
        {
            mFailToSave.SetActive(true);
            _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.FailureOfPersonnel);
        }
        else
        {
            mScussToSave.SetActive(true);
            _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.SuccessFamily);
        }
    }

}

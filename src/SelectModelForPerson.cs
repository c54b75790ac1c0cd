/*
 * Makes four props clickable for the bandaging step. Start wires their clicks and points the
 * camera at mSetPointObjcet. Each handler adds the clicked object's name to BandageNextMono's list
 * if it is absent, then hides the object. The panel is found lazily through the mediator's
 * _BandageNextPanel on the first click, so that panel must already be open. BandageNextMono scores
 * these GameObject names, so renaming a prop changes the result.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
public class SelectModelForPerson : MonoBehaviour {

    public GameObject mRopeObject;
    public GameObject mPlasticPipe;
    public GameObject mShortRebar;
    public GameObject mThinBoard;

    public GameObject mSetPointObjcet;

    BandageNextMono mNextMono;

    MainMediator ins_MainMediator;

    // Use this for initialization
    void Start () {
        UGUIEventTriggerListener.Get(mRopeObject).onClick = OnRopeObectClick;
        UGUIEventTriggerListener.Get(mPlasticPipe).onClick = OnPlasticPipeClick;
        UGUIEventTriggerListener.Get(mShortRebar).onClick = OnShortRebarClick;
        UGUIEventTriggerListener.Get(mThinBoard).onClick = OnThinBoardClick;

        Camera.main.GetComponent<TouchCamera>().SetPointObject(mSetPointObjcet);
    }

    void GetMainMediator()
    {
        // Looks the panel up once, then caches it for every later click.
        if(ins_MainMediator == null)
        {
            ins_MainMediator = Facade.Instance.RetrieveMediator(MainMediator.NAME) as MainMediator;

            mNextMono = ins_MainMediator._BandageNextPanel.GetComponent<BandageNextMono>();

        }
    }


    void OnRopeObectClick(GameObject go)
    {
        GetMainMediator();


        // Each name is added only once; hiding the object also prevents a second click on it.
        if (!mNextMono.mAddObectToHand.Contains(go.name))
        {
            mNextMono.mAddObectToHand.Add(go.name);
        }

        go.SetActive(false);
    }

    void OnPlasticPipeClick(GameObject go)
    {
        GetMainMediator();

        if (!mNextMono.mAddObectToHand.Contains(go.name))
        {
            mNextMono.mAddObectToHand.Add(go.name);
        }

        go.SetActive(false);
    }

    void OnShortRebarClick(GameObject go)
    {
        GetMainMediator();

        if (!mNextMono.mAddObectToHand.Contains(go.name))
        {
            mNextMono.mAddObectToHand.Add(go.name);
        }

        go.SetActive(false);
    }

    void OnThinBoardClick(GameObject go)
    {
        GetMainMediator();

        if (!mNextMono.mAddObectToHand.Contains(go.name))
        {
            mNextMono.mAddObectToHand.Add(go.name);
        }

        go.SetActive(false);
    }
	

}

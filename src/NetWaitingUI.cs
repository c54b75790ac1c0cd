/*
 * Shows a network wait overlay. After an optional delay it reveals a spinner image, fades the
 * background image to the base panel's alphaMask value, and turns the spinner in steps while it is
 * active. OnEnded_toShow runs after the fade-in, and OnEnded_toHide runs after
 * AlphaTweenFinished_hide closes the panel by its key.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LogicEngine.Scene;
using UnityEngine;
using UnityEngine.UI;
using System;
using LogicEngine.Managers;

public class NetWaitingUI : PanelUI_Base {

	CanvasScaler ins_CanvasScaler;

	public Image im_back;
    public Image im_pink;
    

    [HideInInspector]
    public bool delay = true;
    public float delayTime = 0.5f;

    private float alphaDuration = 0.01f;

	// Use this for initialization
	protected override void _Init_AttributeResume () {

		ins_CanvasScaler = LogicScene.Instance.uiRoot2D.GetComponent<CanvasScaler>();
	    // With delay set, the spinner stays hidden and the mask starts at 0 until the coroutine
	    // runs after delayTime seconds; without it, the spinner and fade start at once.
	    if (delay)
	    {
	        im_pink.gameObject.SetActive(false);
	        m_self_alphaMask = 0f;
            StartCoroutine(DelayShowPink());
	    }
	    else
	    {
	        m_self_alphaMask = 60;
	        im_pink.gameObject.SetActive(true);
            ToShow();
        }
	}

    private IEnumerator DelayShowPink()
    {
        yield return new WaitForSeconds(delayTime);
        
        im_pink.gameObject.SetActive(true);
        m_self_alphaMask = 120;
        ToShow();
    }

	bool sw_beganTime = false;
	float time_next;
	float time_now;
	protected override void _Update () 
	{
	    if (im_pink.gameObject.activeSelf)
	    {
	        if (!sw_beganTime)
	        {
	            sw_beganTime = true;
	            // Steps the spinner 30 degrees clockwise about every 0.083 seconds, so a full turn
	            // takes about one second.
	            time_next = Time.time + 0.083333336f;
	        }

	        time_now = Time.time;
	        if (time_now > time_next)
	        {
	            im_pink.transform.Rotate(Vector3.forward * -30);
	            sw_beganTime = false;
	        }
	    }
    }

    bool inAlphaTween = false;

	public Action OnEnded_toShow;
	void ToShow()
    {
        // inAlphaTween ignores a second call while a fade is running; it clears when the tween
        // completes.
        if (!inAlphaTween)
        {
            inAlphaTween = true;
            im_back.DOFade(alphaMask / 255f, alphaDuration)
              .OnComplete(AlphaTweenFinished_show);
        }
    }
    void AlphaTweenFinished_show()
    {
        inAlphaTween = false;
        if(OnEnded_toShow != null)
        {
            OnEnded_toShow();
        }
    }
    void DestroySelf()
    {
        call_back_closeSelf(selfKeyName);
    }


	public Action OnEnded_toHide;
	void AlphaTweenFinished_hide()
    {
        inAlphaTween = false;
        DestroySelf();
		if(OnEnded_toHide != null)
		{
			OnEnded_toHide();
		}
    }


}

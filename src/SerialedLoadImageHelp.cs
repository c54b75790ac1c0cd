/*
 * Serializes image loads so that a new LoadSingleImageHelp download starts only after the previous
 * one has called back, driven by the engine tick once Init registers the instance.
 * EnqueueEventLoadImage adds requests, and Update starts the next one only while unlocked.
 * LoadCurrentImageCompleted passes the result to the requester and unlocks. ResetData cancels the
 * current download, empties the queue and resumes ticking.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

using LogicEngine;
using LogicEngine.LogicData;
using LogicEngine.CMD;
using LogicEngine.Interfaces;
using LogicEngine.Managers;
using LogicEngine.Factorys;


    public class SerialedLoadImageHelp : ITickObject
{
	    static SerialedLoadImageHelp _instance;
	    Queue _eventQueue = new Queue();

	    bool inSerialeLocked = false;
        bool allowSerialedTicking = true;

	    LoadSingleImageHelp.param_loadImage ins_param_loadImage;
	    LoadSingleImageHelp cur_insLoadSingleImageHelp;





	    static SerialedLoadImageHelp()
	    {
		    _instance = new SerialedLoadImageHelp();
	    }
	    SerialedLoadImageHelp()
	    {
	    }
	    public static SerialedLoadImageHelp Instance
	    {
		    get
		    {
			    return _instance;
		    }
	    }
        public void Init()
        {
            LogicBaseEngine.AddTickObject(this);
        }
        public void ResetData()
        {
            StopAndClear_eventQueue();
            inSerialeLocked = false;
            allowSerialedTicking = true;
        }
        void StopAndClear_eventQueue()
        {
            allowSerialedTicking = false;
            CancelLoadImageCallback();
            cur_insLoadSingleImageHelp = null;
            _eventQueue.Clear();

        }


        void CancelLoadImageCallback()
        {
            if (cur_insLoadSingleImageHelp != null)
            {
                cur_insLoadSingleImageHelp.Cancel_Callback_LoadImage();
            }
        }

        void LoadImageCallback()
        {

            cur_insLoadSingleImageHelp = new LoadSingleImageHelp();
            LoadSingleImageHelp.param_loadImage _param_loadImage = new LoadSingleImageHelp.param_loadImage();
            _param_loadImage.needConsign_argsObj = ins_param_loadImage.needConsign_argsObj;
            _param_loadImage.picturePath = ins_param_loadImage.picturePath;
            // Routing completion through LoadCurrentImageCompleted lets the lock be released. The
            // requester then gets the inner loader's array [needConsign_argsObj, Texture2D].
            _param_loadImage.loadComplete = LoadCurrentImageCompleted;
            // For an empty picturePath the inner loader calls back synchronously, so the lock is
            // released within the same Update and the next entry starts on the following tick.
            cur_insLoadSingleImageHelp.Callback_LoadImage(_param_loadImage);
        }
        void LoadCurrentImageCompleted(object[] _args)
        {
            if (ins_param_loadImage.loadComplete != null)
            {
                ins_param_loadImage.loadComplete(_args);
                ins_param_loadImage.loadComplete = null;
            }
            inSerialeLocked = false;
        }
        public void Update()
        {
            if (allowSerialedTicking && _eventQueue.Count > 0 && !inSerialeLocked)
            {
                inSerialeLocked = true;
                // The untyped Queue holds boxed structs, so this cast unboxes a copy; only entries
                // added through EnqueueEventLoadImage cast cleanly.
                ins_param_loadImage = (LoadSingleImageHelp.param_loadImage)_eventQueue.Dequeue();
                LoadImageCallback();
            }

        }

        public int GetSerialedEventQueueSize()
        {
            // Counts only waiting entries; the load in flight has already been dequeued.
            return _eventQueue.Count;
        }
        public void EnqueueEventLoadImage(LoadSingleImageHelp.param_loadImage _loadParam)
        {
            _eventQueue.Enqueue(_loadParam);
        }
}

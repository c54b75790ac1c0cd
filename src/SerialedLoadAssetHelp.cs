/*
 * Runs queued asset bundle loads one after another on the engine tick. Callers enqueue
 * param_loadAssetBundle values, and Init must register the instance before Update is ticked. Each
 * Update dequeues the next entry only while unlocked and hands a copy to a new LoadSingleAssetHelp
 * with its callback replaced. The completion forwards the result to the caller's callback and
 * releases the lock. ResetData cancels the current load, drops all waiting entries and reopens the
 * queue.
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


    public class SerialedLoadAssetHelp : ITickObject
{
        static SerialedLoadAssetHelp _instance;
        Queue _eventQueue = new Queue();

        /// <summary>
        /// Set when a load starts and cleared only in LoadCurrentAssetCompleted or ResetData, so
        /// the queue advances only after the current load calls back.
        /// </summary>
        bool inSerialeLocked = false;
        bool allowSerialedTicking = true;

	    LoadSingleAssetHelp.param_loadAssetBundle ins_param_loadAssetBundle;
	    LoadSingleAssetHelp cur_insLoadSingleAssetHelp;


	    static SerialedLoadAssetHelp()
	    {
		    _instance = new SerialedLoadAssetHelp();
	    }
	    SerialedLoadAssetHelp()
	    {
	    }
	    public static SerialedLoadAssetHelp Instance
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
        /// <summary>
        /// The cancelled load's caller callback is not invoked here, and ResetData turns ticking
        /// back on right after this returns.
        /// </summary>
        void StopAndClear_eventQueue()
        {
            allowSerialedTicking = false;
            CancelLoadAssetCallback();
            cur_insLoadSingleAssetHelp = null;
            _eventQueue.Clear();

        }
        public void Update()
        {
            if (allowSerialedTicking && _eventQueue.Count > 0 && !inSerialeLocked)
            {
                inSerialeLocked = true;
                ins_param_loadAssetBundle = (LoadSingleAssetHelp.param_loadAssetBundle)_eventQueue.Dequeue();
                LoadAssetCallback();
            }

        }

        public void EnqueueEventLoadAsset(LoadSingleAssetHelp.param_loadAssetBundle _loadParam)
	    {
		    _eventQueue.Enqueue(_loadParam);
	    }

	    void LoadAssetCallback()
	    {
        

            cur_insLoadSingleAssetHelp = new LoadSingleAssetHelp();
            LoadSingleAssetHelp.param_loadAssetBundle _param_loadAssetBundle = new LoadSingleAssetHelp.param_loadAssetBundle();
            _param_loadAssetBundle.needConsign_argsObj = ins_param_loadAssetBundle.needConsign_argsObj;
            _param_loadAssetBundle._assetVersionVO = ins_param_loadAssetBundle._assetVersionVO;
            // The inner loader calls back here instead of the caller, so the lock can be released.
            // The caller's own callback stays in ins_param_loadAssetBundle.
            _param_loadAssetBundle.loadComplete = LoadCurrentAssetCompleted;
            _param_loadAssetBundle._HostURL = ins_param_loadAssetBundle._HostURL;

            cur_insLoadSingleAssetHelp.Callback_LoadAsset_bundle(_param_loadAssetBundle);

	    }
        void CancelLoadAssetCallback()
        {
            if (cur_insLoadSingleAssetHelp != null)
            {
                cur_insLoadSingleAssetHelp.Cancel_Callback_LoadAsset_bundle();
            }
        }
        void LoadCurrentAssetCompleted(object[] _args)
        {
            if (ins_param_loadAssetBundle.loadComplete != null)
            {
                ins_param_loadAssetBundle.loadComplete(_args);
                // Clearing the stored callback after one call keeps a repeated completion from
                // reaching the caller twice.
                ins_param_loadAssetBundle.loadComplete = null;
            }
            inSerialeLocked = false;
        }
}

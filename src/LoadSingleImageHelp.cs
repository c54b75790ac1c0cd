/*
 * Loads one image from a path or URL and hands it to a caller's callback through an event round
 * trip. Callback_LoadImage registers a listener for LOAD_SingleImage_EVENT_COMPLETE and wraps the
 * download coroutine in a Task_coroutine. WWW_loadImage_net dispatches that event with the
 * texture, or with a fallback texture on error. The listener then forwards it together with the
 * caller's needConsign_argsObj. Cancel_Callback_LoadImage calls Stop on the held task.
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


    public class LoadSingleImageHelp
    {
        public const string LOAD_SingleImage_EVENT_COMPLETE = "LOAD_SingleImage_EVENT_COMPLETE";




        /// <summary>
        /// Held so Cancel_Callback_LoadImage can stop the running download; it is null when none
        /// was started or after cancelling.
        /// </summary>
        Task_coroutine ins_Task_coroutine;




        public LoadSingleImageHelp()
        {

        }

        public void Cancel_Callback_LoadImage()
        {
            if (ins_Task_coroutine != null)
            {
                ins_Task_coroutine.Stop();
                ins_Task_coroutine = null;
            }
        }
        public struct param_loadImage
        {
            public string picturePath;
            public Delegate_EventListener loadComplete;
            public object[] needConsign_argsObj;
        }

        public void Callback_LoadImage(param_loadImage _param_loadImage)
        {
            string loadPath = _param_loadImage.picturePath;

            // The lambda captures _param_loadImage, so clearing its loadComplete below makes later
            // dispatches of the event call nothing. The caller receives [needConsign_argsObj,
            // Texture2D]. An event whose first arg is null clears the callback without calling it.
            Delegate_EventListener cb = (args) =>
            {
                if (_param_loadImage.loadComplete != null && args != null)
                {
                    if (args[0] != null)
                    {
                        _param_loadImage.loadComplete(new object[] { _param_loadImage.needConsign_argsObj, args[0] as Texture2D });
                    }
                    _param_loadImage.loadComplete = null;
                }
            };

			if(!string.IsNullOrEmpty(loadPath))
			{
            	EventManager.instance.AddEventListener(this, LOAD_SingleImage_EVENT_COMPLETE, cb);
            	ins_Task_coroutine = new Task_coroutine(WWW_loadImage_net(loadPath));
			}
			else
			{
				// A null or empty path skips loading and calls back at once, synchronously, with a
				// null texture.
				if (_param_loadImage.loadComplete != null)
            	{
		            _param_loadImage.loadComplete(new object[] { _param_loadImage.needConsign_argsObj, null});
		            _param_loadImage.loadComplete = null;
	            }
			}
        }




        public IEnumerator WWW_loadImage_net(string loadPath)
        {
            using (WWW www = new WWW(loadPath))
            {
                yield return www;
                if (www.error != null)
                {
                    Texture2D nothingTx = Resources.Load(ResConfig.IMG_loadPicFail) as Texture2D;
                    object[] args = { nothingTx };
                    EventManager.instance.DispatchEvent(this, LOAD_SingleImage_EVENT_COMPLETE, args);
                }
                else
                {
                    if (www.isDone)
                    {
                        object[] args = { www.texture };
                        EventManager.instance.DispatchEvent(this, LOAD_SingleImage_EVENT_COMPLETE, args);

                    }
                }
            }
        }
    }

/*
 * Loading panel that loads a scene additively. Its percentage text climbs one point per frame
 * toward the load progress, and its image cycles through sprite frames every 0.2 seconds.
 * _Init_AttributeResume starts the coroutine. When the load is done, the coroutine waits briefly,
 * asks AllModelData for a list and closes the panel through the base class callback.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LogicEngine;

/// <summary>
/// 本地资源加载cs
/// </summary>
public class LoadingUI : PanelUI_Base
{

    public GameObject obj_sceneRoot;
    public Image image;
    public Sprite[] sprite;
    private float timeNow;
    private int spriteIndex;
    public Text loadingText;

    /// <summary>
    /// A non-null value makes the coroutine skip loading, so a second run after a load has started
    /// does nothing.
    /// </summary>
    [NonSerialized]
    public AsyncOperation async_scene = null;

    /// <summary>
    /// Target percent derived from the load progress; displayProgress climbs toward it.
    /// </summary>
    private int toProgress = 0;

    private int displayProgress = 0;


    #region ------初始化资源及绑定事件----------

    /// <summary>
    /// 初始化属性
    /// </summary>
    protected override void _Init_AttributeResume()
    {

        timeNow = Time.time;
        loadingText.text = "1%";
        StartCoroutine(LoadAsynByConfigMangaer());
    }

    /// <summary>
    /// 异步加载资源
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadAsynByConfigMangaer()
    {
        if (async_scene == null)
        {
            yield return new WaitForSeconds(0.05F);
            // Additive mode keeps the scenes already loaded alongside the new one.
            async_scene = SceneManager.LoadSceneAsync("zhuiluoshoushang", LoadSceneMode.Additive);
            // Example: progress 0.45 sets the target to 45, and the text steps from its current
            // value up to 45%, one frame per step.
            while (async_scene.progress < 0.9f)        //这个值最大为 0.9，当激活后变为 1
            {
                toProgress = (int)(async_scene.progress * 100);
                yield return new WaitForEndOfFrame();
                while (displayProgress < toProgress)
                {
                    ++displayProgress;
                    SetLoadingPercentage(displayProgress);
                    yield return new WaitForEndOfFrame();
                }
            }
            // After 0.9, the display is driven to 100 with the same stepping before waiting on
            // isDone.
            toProgress = 100;
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }

            while (!async_scene.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(0.2f);
            AllModelData.instance.GetSelectListObject("zhuiloushoushang");
            CallBackLoadScreen();
        }
    }

    private void SetLoadingPercentage(int Percentage)
    {
        loadingText.text = Percentage + "%";
    }
    #endregion


    /// <summary>
    /// Moves to the next sprite once more than 0.2 seconds have passed and wraps from the last
    /// sprite to index 0. An empty array disables the animation.
    /// </summary>
    protected override void _Update()
    {
        //帧动画
        if (sprite.Length != 0 && (Time.time - timeNow) > 0.2f)
        {
            timeNow = Time.time;
            if (spriteIndex < sprite.Length - 1)
            {
                spriteIndex++;
            }
            else
            {
                spriteIndex = 0;
            }
            //切换帧
            image.sprite = sprite[spriteIndex];
        }
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    private void CallBackLoadScreen()
    {
        call_back_closeSelf(selfKeyName);
    }
}

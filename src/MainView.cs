/*
 * Unity component that opens the loading panel when its Start runs.
 */
using UnityEngine;

/// <summary>
/// 首页：打开加载界面，开始训练
/// </summary>
public class MainView : MonoBehaviour
{
    private void Start()
    {
        UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.Panel_LoadingUI);
    }
}

/*
 * Extends the sure-button tip board with a content line and a quit button. Once the base has set
 * the title and the sure click, two flags decide which of these show, and clicking quit calls
 * Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择提示框：确定(重试)或退出游戏
/// </summary>
public class TipBoard_select : TipBoard_sure
{
    public Text lb_contentInfo;
    public GameObject btn_quit;

    [HideInInspector]
    public string str_contentInfo = string.Empty;   //内容
    [HideInInspector]
    public bool isSoleSureTypeMode = false;         //只有确定按钮
    /// <summary>
    /// Defaults to true, so the content stays hidden unless a caller clears it.
    /// </summary>
    [HideInInspector]
    public bool isNoContentMode = true;             //不显示内容

    protected override void _Init_AttributeResume()
    {
        base._Init_AttributeResume();
        lb_contentInfo.text = str_contentInfo;
        lb_contentInfo.gameObject.SetActive(!isNoContentMode);
        btn_quit.SetActive(!isSoleSureTypeMode);
        UGUIEventTriggerListener.Get(btn_quit).onClick = OnClick_btn_quit;
    }

    void OnClick_btn_quit(GameObject go)
    {
        Application.Quit();
    }
}

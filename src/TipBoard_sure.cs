/*
 * A tip panel that shows str_tipTitle in its label and wires the sure button. A click runs
 * Action_OnClick_btn_sure if one is set, then calls call_back_closeSelf with selfKeyName.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 确定提示框：显示标题，点确定执行回调并关闭
/// </summary>
public class TipBoard_sure : PanelUI_Base
{
    public Text lb_tipTitle;
    public GameObject btn_sure;

    [HideInInspector]
    public string str_tipTitle = string.Empty;       //标题
    public Action Action_OnClick_btn_sure;           //点确定时的回调

    protected override void _Init_AttributeResume()
    {
        lb_tipTitle.text = str_tipTitle;
        UGUIEventTriggerListener.Get(btn_sure).onClick = OnClick_btn_sure;
    }

    void OnClick_btn_sure(GameObject go)
    {
        if (Action_OnClick_btn_sure != null)
        {
            Action_OnClick_btn_sure();
        }
        call_back_closeSelf(selfKeyName);
    }
}

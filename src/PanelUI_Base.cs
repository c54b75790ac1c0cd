/*
 * Base for UI panels. Unity's Start and Update call the virtual hooks _Init_AttributeResume and
 * _Update, so a subclass overrides those; declaring its own Start or Update would hide these. The
 * HideInInspector fields hold bookkeeping for the panel manager.
 */
using System;
using UnityEngine;

/// <summary>
/// 面板基类：由UGUIPanelUIManager打开和关闭
/// 打开者设置完字段后，面板在自己的Start里初始化
/// </summary>
public class PanelUI_Base : MonoBehaviour
{
    [HideInInspector]
    public string selfKeyName = string.Empty;       //在面板管理器中的键名
    [HideInInspector]
    public bool isClonePanel = false;               //是否为同名面板的副本
    [HideInInspector]
    public bool isInfreezeHiding = false;           //是否被冻结隐藏
    public Action<string> call_back_closeSelf;      //关闭自身的回调

    public bool isRecyclerType = false;             //关闭时回收到对象池
    public bool is2DUI = true;                      //挂在2D还是3D的界面根节点下
    public bool isSystemQuit = false;               //是否为系统退出面板

    /// <summary>
    /// Subclasses set this value, and other code reads it through alphaMask.
    /// </summary>
    protected float m_self_alphaMask = 0f;          //遮罩透明度(0-255)
    public float alphaMask
    {
        get
        {
            return m_self_alphaMask;
        }
    }

    void Start()
    {
        _Init_AttributeResume();
    }

    void Update()
    {
        _Update();
    }

    /// <summary>
    /// 初始化属性
    /// </summary>
    protected virtual void _Init_AttributeResume()
    {
    }

    /// <summary>
    /// 每帧刷新
    /// </summary>
    protected virtual void _Update()
    {
    }
}

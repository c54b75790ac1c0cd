/*
 * Wraps one network request in a waiting and timeout cycle. Start_NetRequest stores the start and
 * stop callbacks and passes control to NetRequest_PreProcess. Begin_NetRequest calls the start
 * callback and starts a 15-second timer that calls Timeout_NetRequest. End_NetRequest closes the
 * waiting panel one frame later and stops the timer. On failure it can show a tip panel whose
 * confirm button starts the request again. The waiting panel, the consecutive-failure count and
 * the panel counter are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 请求数据超时处理，Net请求超时就弹出提示框。
/// </summary>
public partial class NetRequestTimeOutManager
{
    public static int popedNetTipPanelAmount = 0;
    #region field

    public static GameObject pb_netWaiting = null;
    private Action callback_netRequest;
    private Action callback_StopNetRequest;      //外部消除等待面板时处理的委托
    public static int tryFailedTimes = 0;        //请求连续超时的次数
    public static bool sw_sysToQuit = false;     //系统退出标记

    private Task_coroutine tc_timeout_cancel;    //请求停止数据阻断的 定时协程
    private Task_coroutine tc_timeout_netRequest; //总请求的时间超时的协程

    private bool showPinkMask = true;
    private bool forceAutoReRequest = true; //强制重连

    #endregion

    public NetRequestTimeOutManager(bool _forceAutoReRequest = true)
    {
        forceAutoReRequest = _forceAutoReRequest;
    }

    ~NetRequestTimeOutManager()
    {
    }

    /// <summary>
    /// 开始一个Net的请求
    /// </summary>
    /// <param name="_startNetRequest">进行请求时的回调(内部调用)</param>
    /// <param name="_stopNetRequest">超时取消请求时的回调，请填写为 请求是否成功变量的赋值(外部传入)</param>
    public void Start_NetRequest(Action _startNetRequest, Action _stopNetRequest)
    {
        callback_netRequest = _startNetRequest;
        callback_StopNetRequest = _stopNetRequest;
        NetRequest_PreProcess();
    }
	/// <summary>
    /// 结束一个Net的请求(逻辑层请求回馈时 调用)
    /// </summary>
    /// <param name="_success">请求是否成功</param>
    /// <param name="infoTip">错误原因提示</param>
    /// <param name="exceType">网络异常类型</param>
    public void End_NetRequest(bool _success, string infoTip = "", NetExceType exceType = NetExceType.NetLinkExce)
    {
        // The cancel work runs as a coroutine task, and that task stops itself at the end.
        tc_timeout_cancel = new Task_coroutine(Cortine_timeout_cancel(_success, infoTip, exceType), true);
    }
    //取消请求的 超时处理
    IEnumerator Cortine_timeout_cancel(bool _requestSuc, string _infoTip, NetExceType _exceType)
    {
        // Waiting one frame lets the closing of the panel happen on the next frame, not inside the
        // caller's reply handling.
        yield return null;
        //消除等待面板
        if (pb_netWaiting != null)
        {
            UGUIPanelUIManager.instance.CloseUIPanel(pb_netWaiting);
            pb_netWaiting = null;            
        }
        //停止请求计时
        if (tc_timeout_netRequest != null)
        {
            tc_timeout_netRequest.Stop();
        }	
		
        if (!_requestSuc)
        {
            // This counter grows on every failure, even when the retry limit means no panel is
            // shown.
            popedNetTipPanelAmount++;
            //重新连接！！！！
            if (tryFailedTimes < ProjectConfig.Instance.netRequestContinueFailTimes)
            {
                //是否强制重连
                bool isSoleSureTypeMode = false;
                if(forceAutoReRequest)
                {
                    isSoleSureTypeMode = true;
                }

                GameObject pb = UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.PopPanel_tip_select, true);
                TipBoard_select script_tipInfo = pb.GetComponent<TipBoard_select>();
                script_tipInfo.isSoleSureTypeMode = isSoleSureTypeMode;
                if (script_tipInfo != null)
                {
                    switch (_exceType)
                    {
                        case NetExceType.NetLinkExce:
                            script_tipInfo.str_tipTitle = ProjectConfig.Instance.NetLinkExcpStr_pre;
                            break;
                        case NetExceType.NetServerExce:
                            script_tipInfo.str_tipTitle = ProjectConfig.Instance.NetServerExcpStr_pre;
                            break;
                        case NetExceType.NetDataUnValid:
                            script_tipInfo.str_tipTitle = ProjectConfig.Instance.ServerReturnUnValidDataTipStr;
                            break;
                    }
                    // Confirm runs NetRequest_PreProcess again with the callbacks already stored,
                    // so the same request is retried.
                    script_tipInfo.Action_OnClick_btn_sure = NetRequest_PreProcess;
                    _infoTip += "Info:";
                    script_tipInfo.str_contentInfo = _infoTip;
                    if (LogicEngine.Log.LogicEngineLogger.LOG_LEVEL == LogicEngine.Log.LogLevel.LOG)
                    {
                        // The error text is shown in the panel only when the log level is LOG.
                        script_tipInfo.isNoContentMode = false;
                    }
                }

                tryFailedTimes++;
            }
           
        }
        else
        {
            tryFailedTimes = 0;
        }

        if (tc_timeout_cancel != null)
        {
            tc_timeout_cancel.Stop();
        }

    }
    //开始请求阻断
    void Begin_NetRequest()
    {
        callback_netRequest();
        tc_timeout_netRequest = new Task_coroutine(Cortine_Timeout_NetRequest(), true);
    }
    //请求超时的协程
    IEnumerator Cortine_Timeout_NetRequest()
    {
        // The timeout is fixed at 15 seconds from the moment the start callback has run.
        yield return new WaitForSeconds(15);
        Timeout_NetRequest();
    }

    public enum NetExceType
    {
        NetLinkExce = 0,
        NetServerExce = 1,
        NetDataUnValid = 2,
    }
}

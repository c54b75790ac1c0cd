/// <summary>
/// 请求的开始和超时处理
/// </summary>
public partial class NetRequestTimeOutManager
{
    //显示等待面板，再开始请求
    void NetRequest_PreProcess()
    {
        // Opens the waiting panel only when none is shown yet, so repeated requests share one
        // panel.
        if (showPinkMask && pb_netWaiting == null)
        {
            pb_netWaiting = UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.NetWaiting_PANEL, true);
        }
        Begin_NetRequest();
    }

    //请求超时：停止请求，按失败结束
    void Timeout_NetRequest()
    {
        // The stop callback is optional; the request ends as failed with the timeout message
        // either way.
        if (callback_StopNetRequest != null)
        {
            callback_StopNetRequest();
        }
        End_NetRequest(false, "请求超时");
    }
}

/// <summary>
/// 项目配置
/// </summary>
public class ProjectConfig
{
    /// <summary>
    /// Created eagerly and shared; any caller can change these public fields at run time.
    /// </summary>
    private static ProjectConfig _instance = new ProjectConfig();
    public static ProjectConfig Instance
    {
        get
        {
            return _instance;
        }
    }

    public string socketTest_ip = "127.0.0.1";           //测试服务器地址(本机)
    public int socketTest_port = 9000;                   //测试服务器端口
    public int connectWay = 0;                           //联网方式 1:wifi 3:数据流量
    public bool everEnterBackMode = false;               //是否进入过后台
    public float readyToQuitDelay = 0.5f;                //确认退出后，延迟退出的秒数
    public int netRequestContinueFailTimes = 3;          //请求连续失败超过此次数，不再弹出提示

    public string NetLinkExcpStr_pre = "网络连接异常，请检查网络后重试";
    public string NetServerExcpStr_pre = "服务器异常，请稍后重试";
    public string ServerReturnUnValidDataTipStr = "服务器返回的数据无效";
}

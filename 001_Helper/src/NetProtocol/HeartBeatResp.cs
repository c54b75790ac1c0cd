namespace NetProtocol
{
    /// <summary>
    /// 心跳应答：服务器的时间戳
    /// </summary>
    public class HeartBeatResp
    {
        public long timestamp;
    }
}

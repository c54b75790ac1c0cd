/*
 * Declares the reply type for protocol 10006, handled by the plain Command.
 */
using LogicEngine.Net.Protocol;

namespace NetProtocol
{
    /// <summary>
    /// 心跳应答(10006)：服务器的时间戳(毫秒)
    /// </summary>
    [Protocol(10006, typeof(Command))]
    public class HeartBeatResp
    {
        public long timestamp;
    }
}

/*
 * One type serves as the body for protocols 9999 and 9998, each with its own command.
 */
using LogicEngine.Net.Protocol;

namespace NetProtocol
{
    /// <summary>
    /// 测试消息：客户端问候(9999，带超时)，服务器回复问候和时间(9998)
    /// </summary>
    [Protocol(9999, typeof(CommandTimeover))]
    [Protocol(9998, typeof(Command))]
    public class TestReq
    {
        public string my_name;
    }
}

namespace NetProtocol
{
    /// <summary>
    /// 测试消息：客户端问候，服务器回复问候和时间
    /// </summary>
    public class TestReq
    {
        public string my_name;
    }
}

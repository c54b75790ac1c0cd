namespace LogicEngine.Net.Sockets
{
    /// <summary>
    /// 发送的包
    /// </summary>
    public class PackageOut
    {
    }
}

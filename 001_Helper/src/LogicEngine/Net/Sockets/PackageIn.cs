namespace LogicEngine.Net.Sockets
{
    /// <summary>
    /// 收到的包
    /// </summary>
    public class PackageIn
    {
        public int errCode;

        public bool HasBody()
        {
            return false;
        }
    }
}

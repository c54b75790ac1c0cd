namespace LogicEngine.Managers
{
    /// <summary>
    /// socket连接管理
    /// </summary>
    public class SocketManager
    {
        private static SocketManager _instance = new SocketManager();
        public static SocketManager instance
        {
            get
            {
                return _instance;
            }
        }

        public void Init()
        {
        }

        public void Connect(string _ip, int _port)
        {
        }

        public void Reconnect()
        {
        }

        public void Close()
        {
        }
    }
}

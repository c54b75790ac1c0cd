using System.Reflection;

namespace LogicEngine.Managers
{
    /// <summary>
    /// 协议管理
    /// </summary>
    public class ProtocolManager
    {
        private static ProtocolManager _instance = new ProtocolManager();
        public static ProtocolManager instance
        {
            get
            {
                return _instance;
            }
        }

        public void Init(Assembly _assembly)
        {
        }

        public void SendMessage(int _protocolId, object _message)
        {
        }

        public void AddProtocolListent(int _protocolId, Delegate_EventListener _listener)
        {
        }

        public void RemoveProtocolListent(int _protocolId, Delegate_EventListener _listener)
        {
        }
    }
}

/*
 * Maps protocol ids to Command instances built from ProtocolAttribute on the types of a given
 * assembly. Outgoing objects become packages and are sent through their command. Incoming
 * packages, handed over by SocketManager on the main thread, go to the matching command. Listeners
 * are stored in EventManager with this manager as dispatcher and the id as a decimal string, which
 * is the same pair Command.Notify dispatches on.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LogicEngine.Log;
using LogicEngine.Net.Protocol;
using LogicEngine.Net.Sockets;

namespace LogicEngine.Managers
{
    /// <summary>
    /// 协议管理：注册协议，发送消息，把收到的包交给协议的Command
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

        private Dictionary<int, Command> dic_command = new Dictionary<int, Command>();

        /// <summary>
        /// 注册程序集中以ProtocolAttribute定义的协议，每个协议一个Command实例
        /// </summary>
        public void Init(Assembly _assembly)
        {
            foreach (Type type in _assembly.GetTypes())
            {
                // AllowMultiple lets one type carry several ids, each with its own command. A
                // repeated id overwrites the earlier command.
                foreach (ProtocolAttribute attr in type.GetCustomAttributes(typeof(ProtocolAttribute), false))
                {
                    // commandType must derive from Command and have a parameterless constructor,
                    // or the creation or the cast throws.
                    Command command = (Command)Activator.CreateInstance(attr.commandType);
                    command.Register(attr.protocolId, type);
                    dic_command[attr.protocolId] = command;
                }
            }
        }

        public void SendMessage(int _protocolId, object _message)
        {
            Command command;
            if (!dic_command.TryGetValue(_protocolId, out command))
            {
                // A message for an unregistered id is logged and dropped.
                LogicEngineLogger.Error("Protocol " + _protocolId + " is not registered.", this);
                return;
            }
            command.SendPackage(PackageConverter.ObjectToPackage(_protocolId, _message));
        }

        public void AddProtocolListent(int _protocolId, Delegate_EventListener _listener)
        {
            EventManager.instance.AddEventListener(this, _protocolId.ToString(), _listener);
        }

        public void RemoveProtocolListent(int _protocolId, Delegate_EventListener _listener)
        {
            EventManager.instance.RemoveEventListener(this, _protocolId.ToString(), _listener);
        }

        internal void ReadPackage(PackageIn _pkg)
        {
            Command command;
            if (dic_command.TryGetValue(_pkg.protocolId, out command))
            {
                command.ReadPackage(_pkg);
            }
            else
            {
                LogicEngineLogger.Warning("Protocol " + _pkg.protocolId + " is not registered.", this);
            }
        }
    }
}

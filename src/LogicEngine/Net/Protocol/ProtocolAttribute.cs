/*
 * Attribute that ProtocolManager.Init reads to pair a protocol id with the Command type to create.
 * Several may sit on one class.
 */
using System;

namespace LogicEngine.Net.Protocol
{
    /// <summary>
    /// 协议定义：写在应答类型上，给出协议号和处理它的Command类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ProtocolAttribute : Attribute
    {
        public int protocolId;
        public Type commandType;

        public ProtocolAttribute(int _protocolId, Type _commandType)
        {
            protocolId = _protocolId;
            commandType = _commandType;
        }
    }
}

/*
 * Base handler for one protocol id. It sends packages through SocketManager and turns a received
 * package into an errCode-and-reply notification on ProtocolManager's events. Subclasses may
 * override either step.
 */
using System;
using LogicEngine.Managers;
using LogicEngine.Net.Sockets;

namespace LogicEngine.Net.Protocol
{
    /// <summary>
    /// 协议命令：发出请求包，读入应答包并通知该协议的监听
    /// </summary>
    public class Command
    {
        protected int _protocolId;
        protected Type _resultType;                 //应答的类型
        protected bool _isAutoRedoQuest = false;    //失败时是否只给出重试

        internal void Register(int _id, Type _type)
        {
            _protocolId = _id;
            _resultType = _type;
        }

        public virtual void SendPackage(PackageOut pkg)
        {
            SocketManager.instance.Send(pkg);
        }

        /// <summary>
        /// 监听收到 { errCode, 应答对象 }，出错或没有包体时应答对象为null
        /// </summary>
        public virtual void ReadPackage(PackageIn pkg)
        {
            object msg = null;
            if (pkg.errCode == 0 && pkg.HasBody() && _resultType != null)
            {
                msg = PackageConverter.PackageToObject(pkg, _resultType);
            }
            // This array becomes DispatchEvent's params array itself, so listeners get args[0] as
            // errCode and args[1] as the reply.
            Notify(new object[] { pkg.errCode, msg });
        }

        protected void Notify(object[] args)
        {
            EventManager.instance.DispatchEvent(ProtocolManager.instance, _protocolId.ToString(), args);
        }
    }
}

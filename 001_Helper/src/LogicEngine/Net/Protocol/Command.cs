using System;
using LogicEngine.Net.Sockets;

namespace LogicEngine.Net.Protocol
{
    /// <summary>
    /// 协议命令
    /// </summary>
    public class Command
    {
        protected Type _resultType;              //应答的类型
        protected bool _isAutoRedoQuest;         //失败时是否只给出重试

        public virtual void SendPackage(PackageOut pkg)
        {
        }

        public virtual void ReadPackage(PackageIn pkg)
        {
        }

        protected void Notify(object[] args)
        {
        }
    }
}

using System;
using LogicEngine.Net.Sockets;

namespace LogicEngine.Net.Protocol
{
    /// <summary>
    /// 包与对象的转换
    /// </summary>
    public class PackageConverter
    {
        public static object PackageToObject(PackageIn _pkg, Type _type)
        {
            return null;
        }
    }
}

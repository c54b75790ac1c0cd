/*
 * Builds the outgoing byte form of a package, which PackageIn.Read parses back.
 */
using System;

namespace LogicEngine.Net.Sockets
{
    /// <summary>
    /// 发送的包：[长度][协议号][错误码][包体]
    /// 长度、协议号、错误码为大端的4字节整数，长度不含自身
    /// </summary>
    public class PackageOut
    {
        public int protocolId;
        public int errCode;
        public byte[] body;

        public PackageOut(int _protocolId, byte[] _body, int _errCode = 0)
        {
            protocolId = _protocolId;
            // A null body becomes empty so that ToBytes can always size and copy it.
            body = _body ?? new byte[0];
            errCode = _errCode;
        }

        public byte[] ToBytes()
        {
            // For example, a 5-byte body gives 17 bytes, with the length field 13 written as 00 00
            // 00 0D.
            byte[] bytes = new byte[12 + body.Length];
            WriteInt(bytes, 0, 8 + body.Length);
            WriteInt(bytes, 4, protocolId);
            WriteInt(bytes, 8, errCode);
            Buffer.BlockCopy(body, 0, bytes, 12, body.Length);
            return bytes;
        }

        private static void WriteInt(byte[] _bytes, int _offset, int _value)
        {
            // The shifts take the high byte first, and each byte cast keeps only the low 8 bits.
            _bytes[_offset] = (byte)(_value >> 24);
            _bytes[_offset + 1] = (byte)(_value >> 16);
            _bytes[_offset + 2] = (byte)(_value >> 8);
            _bytes[_offset + 3] = (byte)_value;
        }
    }
}

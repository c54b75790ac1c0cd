/*
 * XORs each byte with the UTF-8 key bytes, repeating the key over the input, so applying it twice
 * with the same key restores the input.
 */
using System.Text;

namespace LogicEngine.Loader
{
    /// <summary>
    /// 资源的异或加解密
    /// </summary>
    public class AssetDecryptTool
    {
        /// <summary>
        /// 按字节与密钥循环异或，对结果再做一次得到原字节
        /// </summary>
        public static byte[] packXor_partByte(byte[] _bytes, string _key)
        {
            byte[] _keyBytes = Encoding.UTF8.GetBytes(_key);
            byte[] _result = new byte[_bytes.Length];
            for (int i = 0; i < _bytes.Length; i++)
            {
                // The index wraps around the key, so with a 3-byte key, byte 5 uses key byte 2. An
                // empty key makes the modulo throw DivideByZeroException for any non-empty input.
                _result[i] = (byte)(_bytes[i] ^ _keyBytes[i % _keyBytes.Length]);
            }
            return _result;
        }
    }
}

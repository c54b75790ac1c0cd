/*
 * Converts between objects and package bodies as UTF-8 JSON using System.Text.Json.
 */
using System;
using System.Text;
using System.Text.Json;
using LogicEngine.Net.Sockets;

namespace LogicEngine.Net.Protocol
{
    /// <summary>
    /// 包与对象的转换：包体为对象字段的UTF-8 JSON
    /// </summary>
    public class PackageConverter
    {
        /// <summary>
        /// IncludeFields is needed because protocol types expose public fields, which the
        /// serializer skips by default.
        /// </summary>
        private static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static PackageOut ObjectToPackage(int _protocolId, object _message, int _errCode = 0)
        {
            // A null message gives an empty body, so the resulting package is 12 bytes.
            byte[] body = _message == null ? null : Encoding.UTF8.GetBytes(JsonSerializer.Serialize(_message, _message.GetType(), options));
            return new PackageOut(_protocolId, body, _errCode);
        }

        public static object PackageToObject(PackageIn _pkg, Type _type)
        {
            return JsonSerializer.Deserialize(Encoding.UTF8.GetString(_pkg.body), _type, options);
        }
    }
}

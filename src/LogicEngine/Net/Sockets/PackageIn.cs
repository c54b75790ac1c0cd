/*
 * Reads one length-prefixed package from a stream: a big-endian length, then the protocol id, the
 * error code and the body.
 */
using System.IO;

namespace LogicEngine.Net.Sockets
{
    /// <summary>
    /// 收到的包，格式同PackageOut
    /// </summary>
    public class PackageIn
    {
        public int protocolId;
        public int errCode;
        public byte[] body;

        public bool HasBody()
        {
            return body != null && body.Length > 0;
        }

        /// <summary>
        /// 从流中读出一个完整的包；流在包与包之间结束时返回null，包不完整时抛出EndOfStreamException
        /// </summary>
        public static PackageIn Read(Stream _stream)
        {
            byte[] head = new byte[4];
            // A zero-byte first read means the stream ended cleanly. A partial head is finished by
            // ReadFully from where this read stopped.
            int first = _stream.Read(head, 0, 4);
            if (first == 0)
            {
                return null;
            }
            ReadFully(_stream, head, first);
            int length = ReadInt(head, 0);
            // The length counts the id, error code and body but not itself, so 13 gives a 5-byte
            // body. A top byte of 0x80 or more makes the length negative, which also fails this
            // check.
            if (length < 8)
            {
                throw new InvalidDataException("Package length " + length + " is shorter than its head.");
            }
            byte[] rest = new byte[length];
            ReadFully(_stream, rest, 0);
            PackageIn pkg = new PackageIn();
            pkg.protocolId = ReadInt(rest, 0);
            pkg.errCode = ReadInt(rest, 4);
            pkg.body = new byte[length - 8];
            System.Buffer.BlockCopy(rest, 8, pkg.body, 0, pkg.body.Length);
            return pkg;
        }

        private static void ReadFully(Stream _stream, byte[] _buffer, int _offset)
        {
            // Loops because a single Read may return fewer bytes than requested.
            while (_offset < _buffer.Length)
            {
                int n = _stream.Read(_buffer, _offset, _buffer.Length - _offset);
                if (n == 0)
                {
                    throw new EndOfStreamException("The package was cut short.");
                }
                _offset += n;
            }
        }

        private static int ReadInt(byte[] _bytes, int _offset)
        {
            // Bytes are promoted to int before shifting, and the most significant byte comes
            // first.
            return (_bytes[_offset] << 24) | (_bytes[_offset + 1] << 16) | (_bytes[_offset + 2] << 8) | _bytes[_offset + 3];
        }
    }
}

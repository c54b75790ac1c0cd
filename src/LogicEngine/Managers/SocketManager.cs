/*
 * Runs one TCP connection at a time. Each Connect starts a background thread that connects, reads
 * packages and pushes results into a concurrent queue, and Update drains that queue on the main
 * thread once Init has registered it for ticking. Each queued item is an object[] of connection
 * number and payload: a NetworkStream means connected, a PackageIn is a package, and a string is
 * an error or a server close. Close bumps the connection number, so items from a closed connection
 * are dropped instead of raising events.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;
using LogicEngine.Interfaces;
using LogicEngine.Log;
using LogicEngine.Net.Sockets;

namespace LogicEngine.Managers
{
    /// <summary>
    /// socket连接管理
    /// 连接与收包在后台线程，连上、断开与收到的包在主线程的tick中交给游戏：
    /// EventManager.instance上的"socket_onConnect"、"socket_abnormalCrash"，包交给ProtocolManager
    /// </summary>
    public class SocketManager : ITickObject
    {
        private static SocketManager _instance = new SocketManager();
        public static SocketManager instance
        {
            get
            {
                return _instance;
            }
        }

        private string lastIp;
        private int lastPort;
        private TcpClient client;
        private NetworkStream stream;
        private int linkIndex = 0;      //第几次连接；Close后旧连接的消息作废
        private ConcurrentQueue<object[]> queue_received = new ConcurrentQueue<object[]>();

        public void Init()
        {
            LogicBaseEngine.AddTickObject(this);
        }

        public void Connect(string _ip, int _port)
        {
            Close();
            lastIp = _ip;
            lastPort = _port;
            // The number is captured after Close has bumped it. For example, the first Connect
            // moves 0 to 1 and a Reconnect moves it to 2, so items tagged 1 are then skipped.
            int _linkIndex = linkIndex;
            TcpClient _client = client = new TcpClient();
            new Thread(() => ReceiveLoop(_client, _linkIndex, _ip, _port)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 用上次的地址重新连接
        /// </summary>
        public void Reconnect()
        {
            Connect(lastIp, lastPort);
        }

        /// <summary>
        /// 主动关闭：不会抛出异常断开的事件
        /// </summary>
        public void Close()
        {
            // Closing the client makes the old thread's blocking read fail. That failure is tagged
            // with the old number and discarded in Update.
            linkIndex++;
            stream = null;
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        public void Send(PackageOut _pkg)
        {
            // Takes a local copy because stream is set and cleared on the main thread. Until the
            // connect item is handled, sends are only logged.
            NetworkStream _stream = stream;
            if (_stream == null)
            {
                LogicEngineLogger.Warning("socket is not connected, package " + _pkg.protocolId + " is not sent.", this);
                return;
            }
            try
            {
                byte[] bytes = _pkg.ToBytes();
                // The lock keeps writes from different threads from interleaving in the stream.
                lock (_stream)
                {
                    _stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception e)
            {
                // Write failures are only logged; disconnects are reported by the receive thread
                // instead.
                LogicEngineLogger.Warning("socket send failed: " + e.Message, this);
            }
        }

        private void ReceiveLoop(TcpClient _client, int _linkIndex, string _ip, int _port)
        {
            try
            {
                _client.Connect(_ip, _port);
                queue_received.Enqueue(new object[] { _linkIndex, _client.GetStream() });
                PackageIn pkg;
                // Read returns null only when the stream ends cleanly between packages.
                while ((pkg = PackageIn.Read(_client.GetStream())) != null)
                {
                    queue_received.Enqueue(new object[] { _linkIndex, pkg });
                }
                queue_received.Enqueue(new object[] { _linkIndex, "socket closed by the server" });
            }
            catch (Exception e)
            {
                queue_received.Enqueue(new object[] { _linkIndex, e.Message });
            }
        }

        //主线程：连上、收包、异常断开
        public void Update()
        {
            object[] item;
            while (queue_received.TryDequeue(out item))
            {
                if ((int)item[0] != linkIndex)
                {
                    continue;
                }
                if (item[1] is NetworkStream)
                {
                    stream = (NetworkStream)item[1];
                    EventManager.instance.DispatchEvent(EventManager.instance, "socket_onConnect");
                }
                else if (item[1] is PackageIn)
                {
                    ProtocolManager.instance.ReadPackage((PackageIn)item[1]);
                }
                else
                {
                    LogicEngineLogger.Warning("socket abnormal: " + item[1], this);
                    // Close bumps the number first, so items of this connection still in the queue
                    // are skipped, and a handler of the event can start a new connection.
                    Close();
                    EventManager.instance.DispatchEvent(EventManager.instance, "socket_abnormalCrash");
                }
            }
        }
    }
}

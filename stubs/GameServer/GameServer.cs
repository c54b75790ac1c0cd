// Stand-in for the game server, not the real one: a loopback TCP server that speaks the project's package format.
// It answers hello (9999) with a TestReq built from the request and then sends its time (9998), and answers each
// heartbeat (10006) with a HeartBeatResp carrying its clock.
//   dotnet run --project stubs/GameServer -- [port]
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LogicEngine.Net.Protocol;
using LogicEngine.Net.Sockets;
using NetProtocol;

public class GameServer
{
    readonly TcpListener m_listener;
    readonly List<TcpClient> m_clients = new List<TcpClient>();

    public GameServer(int port)
    {
        m_listener = new TcpListener(IPAddress.Loopback, port);
    }

    public int Port
    {
        get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
    }

    public void Start()
    {
        m_listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        m_listener.Stop();
        lock (m_clients)
        {
            m_clients.ForEach(c => c.Close());
            m_clients.Clear();
        }
    }

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = m_listener.AcceptTcpClient();
                lock (m_clients)
                {
                    m_clients.Add(client);
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException)
        {
        }
    }

    void Serve(TcpClient client)
    {
        try
        {
            NetworkStream stream = client.GetStream();
            PackageIn pkg;
            while ((pkg = PackageIn.Read(stream)) != null)
            {
                switch (pkg.protocolId)
                {
                    case 9999:
                        TestReq hello = (TestReq)PackageConverter.PackageToObject(pkg, typeof(TestReq));
                        Console.WriteLine("hello: " + hello.my_name);
                        Send(stream, 9999, new TestReq { my_name = "server got \"" + hello.my_name + "\"" });
                        Send(stream, 9998, new TestReq { my_name = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
                        break;
                    case 10006:
                        Console.WriteLine("heartbeat");
                        Send(stream, 10006, new HeartBeatResp { timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds() });
                        break;
                    default:
                        Console.WriteLine("unknown protocol " + pkg.protocolId);
                        break;
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("client dropped: " + e.Message);
        }
        client.Close();
    }

    static void Send(NetworkStream stream, int protocolId, object message)
    {
        byte[] bytes = PackageConverter.ObjectToPackage(protocolId, message).ToBytes();
        stream.Write(bytes, 0, bytes.Length);
    }

    public static void Main(string[] args)
    {
        GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : ProjectConfig.Instance.socketTest_port);
        server.Start();
        Console.WriteLine("game server on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }
}

/*
 * Runs the socket client against a GameServer started in the test process, or against a bare
 * listener that replies only when told. It checks what the client's managers do with heartbeats,
 * timed requests, dropped links, quitting and coming back from the background. These managers keep
 * static state, so the constructor resets it and points the client's test port at a fresh server
 * before each test. Dispose stops that server and closes the client socket. Timed behaviour is
 * checked by stepping EngineHost by fixed seconds, then waiting for the expected panel or counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using LogicEngine.Managers;
using LogicEngine.Net.Protocol;
using LogicEngine.Net.Sockets;
using NetProtocol;
using UnityEngine;
using Xunit;

// The link to the game server, its watchdog, timed requests, quitting and the background
public class NetTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the server take any free port, and the tests read it back from Port.
    /// </summary>
    readonly GameServer m_server = new GameServer(0);

    // 先走一遍连接与收发，免得第一次编译拖慢登录时的连接
    static NetTests()
    {
        GameServer server = new GameServer(0);
        server.Start();
        using (TcpClient client = new TcpClient("127.0.0.1", server.Port))
        {
            byte[] hello = PackageConverter.ObjectToPackage(9999, new TestReq { my_name = "warm" }).ToBytes();
            client.GetStream().Write(hello, 0, hello.Length);
            // This read blocks until the reply package arrives, so the whole round trip is done
            // before the server stops.
            PackageIn.Read(client.GetStream());
        }
        server.Stop();
    }

    public NetTests()
    {
        m_server.Start();
        // The client connects to this port, so each test talks to its own server.
        ProjectConfig.Instance.socketTest_port = m_server.Port;
        // These static counters and flags outlive a test, so they are reset before each one.
        NetRequestTimeOutManager.tryFailedTimes = 0;
        NetRequestTimeOutManager.pb_netWaiting = null;
        LoginProxy.beganHeartBeat = false;
        LoginProxy.recivedHeartInfoNum = 0;
    }

    public void Dispose()
    {
        m_server.Stop();
        SocketManager.instance.Close();
    }

    // 只连接、不回复、由测试决定何时回复的对端
    sealed class Peer
    {
        /// <summary>
        /// Port 0 on loopback picks a free port, and the Connect call below targets it.
        /// </summary>
        readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
        TcpClient m_client;

        public Peer()
        {
            m_listener.Start();
            SocketManager.instance.Connect("127.0.0.1", ((IPEndPoint)m_listener.LocalEndpoint).Port);
            // This call blocks until the client connects, so a Peer is already linked once it has
            // been constructed.
            m_client = m_listener.AcceptTcpClient();
        }

        public PackageIn Receive()
        {
            // Blocks until a whole package arrives. It returns null when the client closed the
            // link at a package boundary, which the quit test relies on.
            return PackageIn.Read(m_client.GetStream());
        }

        public void Send(int id, object message)
        {
            byte[] bytes = PackageConverter.ObjectToPackage(id, message).ToBytes();
            m_client.GetStream().Write(bytes, 0, bytes.Length);
        }
    }

    static bool Replied(List<object[]> replies)
    {
        return replies.Count > 0;
    }

    [Fact]
    public void LoginSaysHelloAndKeepsAHeartbeatWithTheServer()
    {
        List<string> logs = Play.Logs();
        Play.Boot(Engine.FirstModuleEnum.LoginModule);
        // Waits for the first heartbeat reply to be logged. By then the hello and server-time
        // replies have been logged too.
        Assert.True(Play.Live(() => logs.Exists(l => l.StartsWith("revice heart"))));
        Assert.Contains("reciveInfo cmd->helloFromU3D------------------------------>server got \"come form u3dClient_hello!!\"", logs);
        Assert.Contains(logs, l => l.StartsWith("reciveInfo cmd->getServerTime------------------------------>20"));
        Assert.True(LoginProxy.beganHeartBeat);
        // Five seconds later, at least two heartbeats have come back.
        EngineHost.Step(5f);
        Assert.True(Play.Live(() => LoginProxy.recivedHeartInfoNum >= 2));
    }

    [Fact]
    public void ADroppedLinkOpensTheSureTipWhoseButtonReconnects()
    {
        Play.Boot(Engine.FirstModuleEnum.LoginModule);
        // Waits until heartbeats have started and the loading panel shows, so the drop happens on
        // a link that is up.
        Play.Live(() => LoginProxy.beganHeartBeat && Play.Shown("UP_Loading"));
        int port = m_server.Port;
        // Stopping the server drops the link, and the client opens the sure tip with the
        // disconnect message.
        m_server.Stop();
        Assert.True(Play.Live(() => Play.Shown("PopPanel_SureTip")));
        EngineHost.Step();
        Assert.Equal("网络发生异常断开，请再次尝试连接..", Play.Text("lb_title"));

        // The sure button leads to the select tip, which here has no quit button.
        Play.Click("btn_sure");
        Assert.True(Play.Live(() => Play.Shown("PopPanel_tip_select")));
        EngineHost.Step();
        Assert.Equal(ProjectConfig.Instance.NetLinkExcpStr_pre, Play.Text("lb_title"));
        Assert.Null(GameObject.Find("btn_quit"));

        // The new server uses the same port, so reconnecting finds it.
        GameServer again = new GameServer(port);
        again.Start();
        try
        {
            // Reconnecting shows the waiting panel until the link is up again, and heartbeats then
            // resume.
            Play.Click("btn_sure");
            Assert.True(Play.Shown("Panel_NetWaiting"));
            Assert.True(Play.Live(() => !Play.Shown("Panel_NetWaiting")));
            LoginProxy.recivedHeartInfoNum = 0;
            EngineHost.Step(5f);
            Assert.True(Play.Live(() => LoginProxy.recivedHeartInfoNum > 0));
        }
        finally
        {
            again.Stop();
        }
    }

    [Fact]
    public void FourSilentHeartbeatChecksInARowOpenTheSureTip()
    {
        Play.ToMain();
        // Each 20 s step is one heartbeat check, and the counter set before it tells whether a
        // reply came in that window. Steps 0 and 1 are silent, and the reply at step 2 restarts
        // the count. Steps 3 to 5 are three silent checks, and the seventh step is the fourth,
        // which opens the tip.
        LoginProxy.beganHeartBeat = true;
        // 两次没有回复之后来了一次回复：再要连续四次没有回复
        for (int i = 0; i < 6; i++)
        {
            LoginProxy.recivedHeartInfoNum = i == 2 ? 1 : 0;
            EngineHost.Step(20f);
        }
        Assert.False(Play.Shown("PopPanel_SureTip"));
        EngineHost.Step(20f);
        Assert.True(Play.Shown("PopPanel_SureTip"));
    }

    [Fact]
    public void TimedRequestWaitsForTheReplyAndNotifiesListeners()
    {
        Play.ToMain();
        SocketManager.instance.Connect("127.0.0.1", m_server.Port);
        // Gives the connection 0.3 s to come up before sending.
        Play.Live(() => false, 0.3f);
        List<object[]> replies = new List<object[]>();
        Delegate_EventListener listen = args => replies.Add(args);
        ProtocolManager.instance.AddProtocolListent(9999, listen);
        // Sending shows the waiting panel at once, before any reply.
        ProtocolManager.instance.SendMessage(9999, new TestReq { my_name = "ping" });
        Assert.True(Play.Shown("Panel_NetWaiting"));
        Assert.True(Play.Live(() => Replied(replies)));
        ProtocolManager.instance.RemoveProtocolListent(9999, listen);
        // The listener gets 0 as its first argument and the decoded reply as its second, whose
        // name holds the server's reply text.
        Assert.Equal(0, replies[0][0]);
        Assert.Equal("server got \"ping\"", ((TestReq)replies[0][1]).my_name);
        // One frame after the reply, the waiting panel is gone.
        EngineHost.Step();
        Assert.False(Play.Shown("Panel_NetWaiting"));
    }

    [Fact]
    public void UnansweredRequestTimesOutOffersRetriesUpToTheLimitAndIgnoresLateReplies()
    {
        Play.ToMain();
        Peer peer = new Peer();
        Play.Live(() => false, 0.3f);
        List<object[]> replies = new List<object[]>();
        ProtocolManager.instance.AddProtocolListent(9999, args => replies.Add(args));
        ProtocolManager.instance.SendMessage(9999, new TestReq { my_name = "ping" });
        // The request reached the peer, which never answers on its own.
        Assert.Equal(9999, peer.Receive().protocolId);

        // There are three rounds. In each, the select tip appears only after 15 s and one more
        // frame, replaces the waiting panel and offers a quit button. Its sure button sends the
        // request again.
        for (int i = 0; i < 3; i++)
        {
            EngineHost.Step(14f);
            Assert.False(Play.Shown("PopPanel_tip_select"));
            EngineHost.Step(1f);
            EngineHost.Step();
            Assert.True(Play.Shown("PopPanel_tip_select"));
            Assert.False(Play.Shown("Panel_NetWaiting"));
            EngineHost.Step();
            Assert.NotNull(GameObject.Find("btn_quit"));
            Play.Click("btn_sure");
            Assert.Equal(9999, peer.Receive().protocolId);
        }
        // After the third retry, a further 15 s brings no tip, so retries stop at three.
        EngineHost.Step(15f);
        EngineHost.Step();
        Assert.False(Play.Shown("PopPanel_tip_select"));

        // A reply that arrives after giving up does not reach the listener.
        peer.Send(9999, new TestReq { my_name = "late" });
        Play.Live(() => false, 0.3f);
        Assert.Empty(replies);
    }

    [Fact]
    public void QuitPanelQuitsAfterTheDelayAndClosesTheSocket()
    {
        Play.ToMain();
        Peer peer = new Peer();
        Play.Live(() => false, 0.3f);
        // Escape opens the quit panel two frames later.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        EngineHost.Step();
        Play.Click("btn_sure");
        // Quitting waits readyToQuitDelay. Nothing has happened 0.1 s before it, and the app has
        // quit 0.1 s after it.
        EngineHost.Run(ProjectConfig.Instance.readyToQuitDelay - 0.1f);
        Assert.False(EngineHost.hasQuit);
        EngineHost.Run(0.2f);
        Assert.True(EngineHost.hasQuit);
        // The peer sees the end of the stream, so the client closed its socket on quit.
        Assert.Null(peer.Receive());
    }

    [Fact]
    public void ComingBackFromTheBackgroundIsDispatchedOnceAndADestroyedEngineStopsListening()
    {
        Play.ToMain();
        int resumed = 0;
        EventManager.instance.AddEventListener(EventManager.instance, GameEvent.ResumeFormBackMode, args => resumed++);
        // Focus and pause each report leaving and coming back, yet the return is dispatched only
        // once.
        EngineHost.Focus(false);
        EngineHost.Pause(true);
        EngineHost.Focus(true);
        EngineHost.Pause(false);
        Assert.Equal(1, resumed);
        Assert.True(ProjectConfig.Instance.everEnterBackMode);

        // Once the Engine object is destroyed, a crash event no longer opens the sure tip.
        UnityEngine.Object.Destroy(GameObject.Find("Engine"));
        EngineHost.Step();
        EventManager.instance.DispatchEvent(EventManager.instance, "socket_abnormalCrash");
        Assert.False(Play.Shown("PopPanel_SureTip"));
    }

    [Fact]
    public void PackagesRoundTripAndACutPackageIsAnError()
    {
        // Builds a package with id 10006, error code 3 and a heartbeat body.
        byte[] bytes = PackageConverter.ObjectToPackage(10006, new HeartBeatResp { timestamp = 42 }, 3).ToBytes();
        MemoryStream stream = new MemoryStream(bytes);
        PackageIn pkg = PackageIn.Read(stream);
        Assert.Equal(10006, pkg.protocolId);
        Assert.Equal(3, pkg.errCode);
        Assert.Equal(42, ((HeartBeatResp)PackageConverter.PackageToObject(pkg, typeof(HeartBeatResp))).timestamp);
        // A second read at the clean end of the stream returns null.
        Assert.Null(PackageIn.Read(stream));
        // A package built with a null body reads back with no body.
        Assert.False(PackageIn.Read(new MemoryStream(new PackageOut(9998, null).ToBytes())).HasBody());
        // A package cut short by one byte throws instead of returning null.
        Assert.Throws<EndOfStreamException>(() => PackageIn.Read(new MemoryStream(bytes, 0, bytes.Length - 1)));
    }
}

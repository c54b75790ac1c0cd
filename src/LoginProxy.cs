/*
 * Opens the socket on a login request and keeps a heartbeat running once connected. On each socket
 * connect event it sends a hello message and raises the static beganHeartBeat flag that Engine
 * reads. It then restarts a self-rescheduling coroutine that sends protocol 10006 every five
 * seconds. Replies to 10006 increment recivedHeartInfoNum, which Engine reads and clears every 20
 * seconds to detect a lost link. Replies to 9998 and 9999 are only logged.
 */
using LogicEngine.Managers;
using NetProtocol;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class LoginProxy : Proxy
{
    public static string NAME = "LoginProxy";
    //用来计时heartBeat，每5s向服务器发送一个测试信息
    private Task_coroutine tc_heartCheck;

    //是否为true的时候，才会开启heart check
    public static bool beganHeartBeat;
    //反馈了几次心跳？
    public static int recivedHeartInfoNum;

    /// <summary>
    /// 构造函数
    /// </summary>
    public LoginProxy() : base(NAME)
    {

    }
    /// <summary>
    /// 注册的时候
    /// </summary>
    public override void OnRegister()
    {
        EventManager.instance.AddEventListener(EventManager.instance, "socket_onConnect", _OnConnectSocket);
        // Listeners are keyed by protocol number. Each handler here reads a status code from
        // args[0] and the message from args[1].
        ProtocolManager.instance.AddProtocolListent(10006, GetHeartBeatResp);
        ProtocolManager.instance.AddProtocolListent(9998, _OnRecivedInfoFormServer_getServerTime);
        ProtocolManager.instance.AddProtocolListent(9999, _OnRecivedInfoFormServer_helloFromU3D);
    }

    /// <summary>
    /// 删除的时候
    /// </summary>
    public override void OnRemove()
    {
        EventManager.instance.RemoveEventListener(EventManager.instance, "socket_onConnect", _OnConnectSocket);
        ProtocolManager.instance.RemoveProtocolListent(9998, _OnRecivedInfoFormServer_getServerTime);
        ProtocolManager.instance.RemoveProtocolListent(9999, _OnRecivedInfoFormServer_helloFromU3D);
    }

    /// <summary>
    /// 正常登陆None与登陆切换
    /// </summary>
    /// <param name="body"></param>
    public void AccoutLogin(object body)
    {
        Debug.Log("try to connect socket ip---->" + ProjectConfig.Instance.socketTest_ip);
        // Login only opens the socket; everything after that follows from the socket_onConnect
        // event handled below.
        SocketManager.instance.Connect(ProjectConfig.Instance.socketTest_ip, ProjectConfig.Instance.socketTest_port);
    }

    void _OnConnectSocket(params object[] args)
    {
        TestSendToServer_helloFromU3D();
        // Set after the hello is sent and never cleared in this class, so Engine checks heartbeats
        // from the first connect onward.
        beganHeartBeat = true;
        // Each connect starts a new heartbeat chain in place of the old one.
        if (tc_heartCheck != null)
        {
            tc_heartCheck.Stop();
        }
        // The field always holds the newest link of the chain, which is what lets the next connect
        // stop it.
        tc_heartCheck = new Task_coroutine(Cortine_TestSendToServer_heartCheck());
    }

    /// <summary>
    /// 请求模拟
    /// </summary>
    void TestSendToServer_helloFromU3D()
    {
        TestReq test_o = new TestReq();
        test_o.my_name = "come form u3dClient_hello!!";

        //发送数据
        ProtocolManager.instance.SendMessage(9999, test_o);
    }


    System.Collections.IEnumerator Cortine_TestSendToServer_heartCheck()
    {
        // Each run sends one heartbeat, waits five seconds, then stores a fresh run in
        // tc_heartCheck, so the chain keeps going until Stop is called on the latest one.
        TestSendToServer_heartCheck();
        yield return new WaitForSeconds(5);
        tc_heartCheck = new Task_coroutine(Cortine_TestSendToServer_heartCheck());
    }

    /// <summary>
    /// 请求模拟 10006
    /// </summary>
    void TestSendToServer_heartCheck()
    {
        TestReq test_o = new TestReq();
        test_o.my_name = "request form u3dClient_heartCheck!!";

        //发送数据
        ProtocolManager.instance.SendMessage(10006, test_o);
    }

    // 反馈时间
    void _OnRecivedInfoFormServer_getServerTime(params object[] args)
    {
        // A zero status means success, and the payload is read as TestReq. Any other status only
        // logs an error.
        if ((int)args[0] == 0)
        {
            TestReq RTest = args[1] as TestReq;
            Debug.Log("reciveInfo cmd->getServerTime------------------------------>" + RTest.my_name);
        }
        else
        {
            Debug.Log("------ _On Error cmd->getServerTime------");
        }
    }
    // 反馈函数测试---->单播
    void _OnRecivedInfoFormServer_helloFromU3D(params object[] args)
    {
        if ((int)args[0] == 0)
        {
            TestReq RTest = args[1] as TestReq;
            Debug.Log("reciveInfo cmd->helloFromU3D------------------------------>" + RTest.my_name);
        }
        else
        {
            Debug.Log("------ _On Error cmd->helloFromU3D------");
        }
    }
    /// <summary>
    /// 获取心跳应答
    /// </summary>
    /// <param name="args"></param>
    private void GetHeartBeatResp(params object[] args)
    {
        // Each successful reply increments the count read and reset by Engine every 20 seconds.
        if ((int)args[0] == 0)
        {
            // The timestamp is only logged. Replies with a non-zero status leave the count
            // unchanged.
            HeartBeatResp resp = args[1] as HeartBeatResp;
            Debug.Log("revice heart-------------------->" + resp.timestamp);
            recivedHeartInfoNum++;
        }
    }
}

/*
 * Boots the app as a persistent MonoBehaviour. Start copies the inspector settings into the engine
 * and the logger, registers the socket connect and crash listeners, initialises the managers, and
 * goes to InitializeModule with the chosen first module's name as data. Every 20 seconds
 * HeartCheckProcess checks the heartbeat reply count that LoginProxy increments. After enough
 * empty checks, or on a socket crash event, it shows a prompt whose confirm button closes the
 * socket and retries under a timeout manager. The shared flag inSocketLinkTimeOutProcess keeps a
 * second recovery from starting while one is open. Pause and focus callbacks mark background entry
 * and dispatch a resume event, and Escape opens a quit confirmation that quits after a configured
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using LogicEngine;
using LogicEngine.Log;
using LogicEngine.Managers;
using LogicEngine.Managers.Helper;
using LogicEngine.Tools;
using UnityEngine;

/// <summary>
/// 引擎入口[逻辑的入口核心][MonoBehaviour]
///  
/// </summary>
public class Engine : LogicBaseEngine
{
    /// <summary>
    /// Read only in Start, so changing it at runtime does not change IS_DEBUGMODE.
    /// </summary>
    public bool isDebugMode = true;                                  //debug开关

    /// <summary>
    /// When false, Start leaves Screen.sleepTimeout as it already was.
    /// </summary>
    public bool autoScreenSleep = true;                              //控制自动休眠

    /// <summary>
    /// Copied into LogicEngineLogger.LOG_LEVEL in Start; the heartbeat-loss and reconnect messages
    /// below print only when it is DETAIL.
    /// </summary>
    public LogLevel LOGLevelSeting;

    public enum FirstModuleEnum
    {
        LoginModule,
        MainModule,
        CabinetProductionModule,
    }
    /// <summary>
    /// Only its name is passed on, and InitializeModule resolves it with Type.GetType, so each
    /// member must match a module class name.
    /// </summary>
    public FirstModuleEnum firstModule;            //程序preload资源完毕 第一个加载的模块

    /// <summary>
    /// Counts consecutive 20-second checks with no heartbeat reply; any reply, or the timeout
    /// firing, puts it back to zero.
    /// </summary>
    private int notRecived_heartTimes = 0;//heart beat没有收到的次数
    /// <summary>
    /// With 3, the alarm fires on the fourth consecutive empty check: the count goes 1, 2, 3 and
    /// then the test fails. That is roughly 80 seconds without replies.
    /// </summary>
    private const int heartDeadNum = 3;     //heart beat没有收到限定次数，而触发超时处理的值
    /// <summary>
    /// Set when the lost-link prompt is shown. It is cleared only by a socket connect event, so
    /// further losses or crashes do not stack more prompts.
    /// </summary>
    private bool inSocketLinkTimeOutProcess;//是否正在进行socket超时连接的处理
    /// <summary>
    /// Tracks the reconnect attempt started from the prompt. The connect handler ends it with
    /// success, and the crash handler ends it with a failure message.
    /// </summary>
    private NetRequestTimeOutManager NRTOManaIns_socketConnect;//socketLink请求的超时管理器



    //--------------------------挂起和激活相关逻辑变量
    private bool isPaused = false;
    /// <summary>
    /// ResumeGame runs on a focus gain only while isPaused is true and this flag is false. It is
    /// set when a pause arrives while already paused.
    /// </summary>
    private bool isFocused = false;


    #region ==== Instance Funtions: Unity ===============
    private void OnEnable()
    {

    }

    // Use this for initialization
    void Start()
    {
        IS_DEBUGMODE = this.isDebugMode;

        // The logger level is set here, before managers start, so every later level check in this
        // class compares against the inspector value.
        LogicEngineLogger.LOG_LEVEL = LOGLevelSeting;
        if (this.autoScreenSleep)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;  //休眠跟随系统设置
        }

        NRTOManaIns_socketConnect = new NetRequestTimeOutManager(true);



        // Runs HeartCheckProcess at once and then every 20 seconds. The method is looked up by
        // name, so renaming it stops the checks.
        InvokeRepeating("HeartCheckProcess", 0f, 20f);

        // Both listeners are removed in OnDestroy with the same delegates, which keeps the pair
        // matched.
        EventManager.instance.AddEventListener(EventManager.instance, "socket_onConnect", _OnSocketReConnectSuc);
        EventManager.instance.AddEventListener(EventManager.instance, "socket_abnormalCrash", _OnSocketAbnormal);

        // Keeps the engine, its heartbeat timer and its listeners alive across scene loads.
        DontDestroyOnLoad(gameObject);
        InitAllManager();
        // Set before the first goto so that later GotoModule calls may target the module that is
        // already current.
        ModuleManager.instance.canGotoSameModule = true;//这里设置成允许模块goto相同的模块
        // InitializeModule receives the first module's name as its data and forwards to that
        // module in its _Start.
        ModuleManager.instance.GotoModule(typeof(InitializeModule), firstModule.ToString());
    }

    private void OnDestroy()
    {
        EventManager.instance.RemoveEventListener(EventManager.instance, "socket_onConnect", _OnSocketReConnectSuc);
        EventManager.instance.RemoveEventListener(EventManager.instance, "socket_abnormalCrash", _OnSocketAbnormal);
    }

    private void InitAllManager()
    {
        EventManager.instance.Init();
        SocketManager.instance.Init();

        //协议注册
        ProtocolManager.instance.Init(Assembly.GetExecutingAssembly());

        //本地资源加载之程序启动时预加载
        SerialedLoadAssetHelp.Instance.Init();
        SerialedLoadImageHelp.Instance.Init();
    }

    protected override void OnUpdate()
    {
        // Key handling runs every frame through the base class update hook.
        GetKeyActionListen();
    }

    private void PauseGame()
    {
        // Only records that the app has been in the background; nothing else is paused here.
        ProjectConfig.Instance.everEnterBackMode = true;
    }

    private void ResumeGame()
    {

        //此处是放置首页数据重置等逻辑
        EventManager.instance.DispatchEvent(EventManager.instance, GameEvent.ResumeFormBackMode);
    }

    /// <summary>
    /// Only the pause edge is handled. Coming back is detected in OnApplicationFocus.
    /// </summary>
    void OnApplicationPause(bool _isPause)
    {
        if (_isPause)
        {
            if (!isPaused)
            {
                PauseGame();
            }
            else
            {
                isFocused = true;
            }
            isPaused = true;
        }
    }

    /// <summary>
    /// Example: pause(true) followed by focus(true) calls ResumeGame once and clears both flags. A
    /// focus(true) while isPaused is false does nothing.
    /// </summary>
    private void OnApplicationFocus(bool _isFocus)
    {
        if (_isFocus)
        {
            if (!isFocused && isPaused)
            {
                ResumeGame();
                isPaused = false;
                isFocused = false;
            }
            else if (isPaused)
            {
                isFocused = true;
            }
        }
    }

    void OnApplicationQuit()
    {
        // Marks the pool as quitting before the socket is closed.
        Pool.isQuitting = true;

        SocketManager.instance.Close();
    }

    /// <summary>
    /// 搜索按键的事件
    /// </summary>
    private void GetKeyActionListen()
    {
        // -----------安卓中监听返回键，实现退出游戏的效果(受UP面板波及)
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //只有当打开的UP系统面板中不存在退出面板的时候，执行下去(当关闭退出面板时，未区分退出面板和非退出面板，所以所有打开面板都关闭...)
            if (!UGUIPanelUIManager.instance.ExsistAnySystemToQuitPanel())
            {
                // If the prefab has no TipBoard_quitGame, the panel still shows but no quit action
                // is attached.
                GameObject go = UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.PopPanel_QuitGame, true);
                TipBoard_quitGame script_quit = go.GetComponent<TipBoard_quitGame>();
                if (script_quit != null)
                {
                    script_quit.isSystemQuit = true;
                    // Confirming schedules DelayQuit instead of quitting at once.
                    script_quit.Action_OnClick_btn_sure = this.ReadyDelayQuit;
                }
            }
        }

    }



    /// <summary>
    /// 倒计时直接退出
    /// </summary>
    public override void ReadyDelayQuit()
    {
        // Waits ProjectConfig's readyToQuitDelay seconds before QuitGame. The coroutine stops if
        // this object is destroyed first.
        StartCoroutine(DelayQuit(ProjectConfig.Instance.readyToQuitDelay));
    }

    private IEnumerator DelayQuit(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        QuitGame();
    }

    #endregion


    #region ====断线连接检测的逻辑====包含heart，abnormal
    /// <summary>
    /// 检查heartBeat的状态--->异常则进行提示和重连
    /// </summary>
    private void HeartCheckProcess()
    {
        // The received count is reset at each check, so any reply within a 20-second window starts
        // the miss count again.
        if (LoginProxy.beganHeartBeat)//只有当true的时候，才进行net交互的监听，并且只有该标识为true的时候，交互线程才会执行
        {
            //heart beat反馈没有消失--->heart beat反馈continue
            if (LoginProxy.recivedHeartInfoNum > 0)
            {
                // The count is used up each window, so one reply per 20 seconds keeps the link
                // counted as alive.
                LoginProxy.recivedHeartInfoNum = 0;
                notRecived_heartTimes = 0;
            }
            else
            {
                if (notRecived_heartTimes < heartDeadNum)
                {
                    notRecived_heartTimes++;
                }
                else
                {
                    // If a recovery is already open, nothing is shown, and the next alarm needs
                    // another four empty checks.
                    notRecived_heartTimes = 0;
                    if (LogicEngineLogger.LOG_LEVEL == LogLevel.DETAIL)
                    {
                        LogicEngineLogger.Log("------------------------>>>heart beat info Disappeared!");
                    }

                    if (!inSocketLinkTimeOutProcess)//不能重入，去除多次重连的可能
                    {
                        inSocketLinkTimeOutProcess = true;
                        SocketAbnormalTip();
                    }
                }
            }
        }
    }

    /// <summary>
    /// socket不正常的提示
    /// </summary>
    private void SocketAbnormalTip()
    {
        // The TipBoard_sure component is used without a null check, so the SureTip prefab must
        // carry it.
        GameObject tipOne_go = UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.PopPanel_SureTip, true);
        TipBoard_sure tipOne_sure = tipOne_go.GetComponent<TipBoard_sure>();
        tipOne_sure.str_tipTitle = "网络发生异常断开，请再次尝试连接..";
        // Confirm closes the socket and starts one reconnect attempt under the timeout manager.
        tipOne_sure.Action_OnClick_btn_sure = TimeOutProcess_CloseAndReConnectSocket;
    }


    /// <summary>
    /// 进入socket异常的处理函数，包括倒计时连接和显示用户选择面板
    /// </summary>
    void _OnSocketAbnormal(params object[] args)
    {
        // A crash outside recovery opens the prompt. A crash during recovery counts as the failed
        // reconnect and ends the pending request with a failure message.
        if (!inSocketLinkTimeOutProcess)
        {
            inSocketLinkTimeOutProcess = true;
            SocketAbnormalTip();
        }

        //----来自全局重连测试socket抛出
        else
        {
            NRTOManaIns_socketConnect.End_NetRequest(false, "网络连接尝试失败，请再次尝试连接!", NetRequestTimeOutManager.NetExceType.NetLinkExce);
        }
    }

    void _OnSocketReConnectSuc(params object[] args)
    {
        // Success is reported only while a recovery is open, so ordinary connects, such as the
        // first login, leave the timeout manager untouched.
        if (inSocketLinkTimeOutProcess)
        {
            inSocketLinkTimeOutProcess = false;
            NRTOManaIns_socketConnect.End_NetRequest(true, string.Empty, NetRequestTimeOutManager.NetExceType.NetLinkExce);
        }
    }


    /// <summary>
    /// 倒计时和强制关闭socket连接，并重新连接
    /// </summary>
    private void TimeOutProcess_CloseAndReConnectSocket()
    {
        if (LogicEngineLogger.LOG_LEVEL == LogLevel.DETAIL)
        {
            LogicEngineLogger.Log("断开socket连接，并试图去重新连接socket!");
        }
        // The old socket is closed before the timeout manager gets the start action (Reconnect)
        // and the stop action (Close again).
        SocketManager.instance.Close();


        //-----去重试连接---
        NRTOManaIns_socketConnect.Start_NetRequest(Start_RequestFormServer_SocketLink, Stop_RequestFormServer_SocketLink);
    }


    //-----交互请求明细
    private void Start_RequestFormServer_SocketLink()
    {
        // Start action handed to the timeout manager when the prompt is confirmed.
        SocketManager.instance.Reconnect();
    }
    /// <summary>
    /// Stop action handed to the same manager; it closes the socket once more.
    /// </summary>
    private void Stop_RequestFormServer_SocketLink()
    {
        //-----测试代码中重连失败时的处理----
        SocketManager.instance.Close();
    }
    #endregion
}

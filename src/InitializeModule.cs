/*
 * Acts as the first module entered at boot. In _Start it goes to the module named in its data,
 * then records in ProjectConfig how the device reaches the network.
 */
using System;
using LogicEngine;
using LogicEngine.Managers;
using LogicEngine.Managers.Helper;

/// <summary>
/// 初始化模块
/// </summary>
public class InitializeModule : BaseModule
{
    /// <summary>
    /// 构造方法
    /// </summary>
    public InitializeModule() : base(null)
    {
    }


    #region ===================重写：基类===========================
    protected override void _Start()
    {
        // Runs before the reachability check, so the goto to the next module is requested before
        // connectWay is set.
        GamerToStart();


        // connectWay becomes 1 on Wi-Fi or LAN and 3 on carrier data. When the network is
        // unreachable it keeps its previous value.
        switch (UnityEngine.Application.internetReachability)
        {
            //网络不到达的时候
            case UnityEngine.NetworkReachability.NotReachable:
                break;
            //当用wifi联网的时候
            case UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork:
                ProjectConfig.Instance.connectWay = 1;
                break;
            //当用数据流上网的时候
            case UnityEngine.NetworkReachability.ReachableViaCarrierDataNetwork:
                ProjectConfig.Instance.connectWay = 3;
                break;
        }
    }

    protected override void _Dispose()
    {
    }
    #endregion

    private void GamerToStart()
    {
        //自动加载第一个模块
        if (_data != null)
        {
            // _data is the FirstModuleEnum name from Engine. Type.GetType returns null if no class
            // with that name is found.
            ModuleManager.instance.GotoModule(Type.GetType(_data as string));

        }
    }
}

/*
 * Registered by MainModule and retrieved by MainCommand under MainProxy; it holds no data and
 * registers no listeners.
 */
using LogicEngine.Managers;
using NetProtocol;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class MainProxy : Proxy
{
    public static string NAME = "MainProxy";


    /// <summary>
    /// 构造函数
    /// </summary>
    public MainProxy() : base(NAME)
    {

    }
    /// <summary>
    /// 注册的时候
    /// </summary>
    public override void OnRegister()
    {

    }


}

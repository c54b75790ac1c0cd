/*
 * On start, goes straight to the main module, then sends LoginCommand with REQUEST_LOGIN as the
 * type.
 */
using UnityEngine;
using PureMVC.Patterns;
using LogicEngine.Managers;

/// <summary>
/// 登录或登录切换
/// </summary>
public class LoginView : MonoBehaviour
{
    private void Start()
    {
        //直接加载首页
        ModuleManager.instance.GotoModule(typeof(MainModule));
        Facade.Instance.SendNotification(LoginCommand.NAME, null, LoginNotes.REQUEST_LOGIN);
    }
}

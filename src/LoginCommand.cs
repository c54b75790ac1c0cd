/*
 * Looks up LoginProxy and starts the account login for REQUEST_LOGIN notifications; other types
 * are ignored.
 */
using LogicEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using NetProtocol;

//  命令函数，在Controller里注册
public class LoginCommand : SimpleCommand
{

    public static string NAME = "LoginCommand";

    public override void Execute(INotification notification)
    {
        LoginProxy loginProxy = Facade.RetrieveProxy(LoginProxy.NAME) as LoginProxy;

        // Dispatch is on the notification type, not its name.
        switch (notification.Type)
        {
            case LoginNotes.REQUEST_LOGIN://请求登陆
                loginProxy.AccoutLogin(notification.Body);
                break;
            default:
                break;
        }
    }
}

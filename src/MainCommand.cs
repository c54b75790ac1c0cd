/*
 * Fetches MainProxy and switches on the notification type. Every type, empty or not, falls through
 * with no action.
 */
using LogicEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using NetProtocol;

//  命令函数，在Controller里注册
public class MainCommand : SimpleCommand
{

    public static string NAME = "MainCommand";

    public override void Execute(INotification notification)
    {
        MainProxy mainProxy = Facade.RetrieveProxy(MainProxy.NAME) as MainProxy;

        switch (notification.Type)
        {
            case "":
                break;
            default:
                break;
        }
    }
}

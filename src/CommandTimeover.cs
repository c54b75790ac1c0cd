/*
 * Sends a command through a timeout manager and handles its reply. SendPackage stores the package
 * and hands the real send to the manager as a start callback. The manager can switch receiving off
 * through the stop callback. ReadPackage ends the request as success or failure by the error code,
 * and only while receiving is still on.
 */
using System;
using LogicEngine.Net.Protocol;
using LogicEngine.Net.Sockets;
using LogicEngine.Managers.Helper;

/// <summary>
/// 全局请求的基本化操作
/// 全局网络请求  --超时处理  --显示等待面板 --收不到回馈处理 --防止多次触发
///  滥用情况处理
///  
/// 
/// 使用请求 和 等待面板的 注意问题：如果还未处理完成之前操做请求（再次调用 发送请求）则会报错的问题。之所以产生这个操作是
/// 为了防止发请求在回调之前再次发送请求。
/// 
/// </summary>
public class CommandTimeover : Command
{
    //原始发送包
    private PackageOut _sendPkgOut;
    //网络请求的超时处理管理器。
    private NetRequestTimeOutManager NRTOManaIns_command;
    //接收状态
    private bool inReciveDataState = true;

    public CommandTimeover():base()
    {
        // The manager's forced-reconnect flag follows the base command's _isAutoRedoQuest setting.
        if (_isAutoRedoQuest)
        {
            NRTOManaIns_command = new NetRequestTimeOutManager(true);
        }
        else
        {
            NRTOManaIns_command = new NetRequestTimeOutManager(false);
        }
    }

    public override void SendPackage(PackageOut pkg)
    {
        _sendPkgOut = pkg;
        // The package is stored first because the manager calls StartRequest_SendPackage later,
        // and that method reads _sendPkgOut.
        NRTOManaIns_command.Start_NetRequest(StartRequest_SendPackage, StopRequest_SendPackage);
    }

    private void StartRequest_SendPackage()
    {
        inReciveDataState = true;
        base.SendPackage(_sendPkgOut);
    }

    private void StopRequest_SendPackage()
    {
        inReciveDataState = false;
    }

    public override void ReadPackage(PackageIn pkg)
    {
        // After one successful reply, or after the manager's stop callback, this flag is false, so
        // any later packages are dropped.
        if (inReciveDataState)
        {
            if (pkg == null)
            {
                NRTOManaIns_command.End_NetRequest(false, "Error: Package is null when ReadPackage.");
                // The request is ended as a failure before the throw, so the manager still closes
                // its waiting state.
                throw new Exception("Error: Package is null when ReadPackage.");
            }

            // A reply with no body, or a command with no result type, counts as a failure and
            // reports its error code.
            if (!pkg.HasBody() || _resultType == null)
            {
                NRTOManaIns_command.End_NetRequest(false, pkg.errCode + "");
            }
            else if (pkg.errCode == 0)
            {
                object msg = PackageConverter.PackageToObject(pkg, _resultType);
                Notify(new object[] { pkg.errCode, msg });
                inReciveDataState = false;

                NRTOManaIns_command.End_NetRequest(true);
            }
            else
            {
                NRTOManaIns_command.End_NetRequest(false, pkg.errCode + "");
            }
        }
    }

}

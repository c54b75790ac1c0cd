/// <summary>
/// 游戏资源预定义
/// </summary>
public class ResConfig
{
    //---------------Test预定义资源-------------
    public const string Test_Path_OriCube = "Cube_Ori";

    //--------------公共资源预定义--------------
    public const string Panel_Mask = "Prefabs/PanelUI/Pop_TipUI/CommonSupport/Panel_PopMask";                                               //公用遮罩预设资源路径 
    public const string NetWaiting_PANEL = "Prefabs/PanelUI/Pop_TipUI/CommonSupport/Panel_NetWaiting";                                     //网络等待请求响应界面，无遮罩，一般带gif图
    /// <summary>
    /// Declared static rather than const, so it can be reassigned at runtime and cannot be used
    /// where a constant expression is required.
    /// </summary>
    public static string GUI_TipsPanel = "Prefabs/PanelUI/Pop_TipUI/NormalInfo/TipsPanel";                                                  //循环的Tips消息框表
    /// <summary>
    /// Loaded by SceneLogBridge on the first forwarded log event. The prefab must carry
    /// SceneLogMono.
    /// </summary>
    public static string PopSceneLogPanel = "Prefabs/PanelUI/Pop_TipUI/NormalInfo/SceneLogPanel";                                           //开发者模式下，自定义场景内log弹出面板
    public const string PopPanel_Notice = "Prefabs/PanelUI/Pop_TipUI/NormalInfo/PopPanel_Notice";                                           //提示信息 
    public const string PopPanel_Notice_sureOrCancel = "Prefabs/PanelUI/Pop_TipUI/NormalInfo/PopPanel_Notice_sureOrCancel";
    /// <summary>
    /// Unlike the other pop-up paths, this one sits under the CabinetProduction folder.
    /// </summary>
    public const string PopPanel_CheckTip = "Prefabs/PanelUI/CabinetProduction/3/Panel_Notice";
    /// <summary>
    /// Shown by Engine when heartbeats stop or the socket crashes. The prefab must carry
    /// TipBoard_sure.
    /// </summary>
    public const string PopPanel_SureTip = "Prefabs/PanelUI/Pop_TipUI/NormalInfo/PopPanel_SureTip";                                         //提示信息 
    /// <summary>
    /// Opened by Engine on the Escape key. Its TipBoard_quitGame component, when present, receives
    /// the delayed quit action.
    /// </summary>
    public const string PopPanel_QuitGame = "Prefabs/PanelUI/Pop_TipUI/SystemRoot/PopPanel_QuitGame";
    public const string PopPanel_tip_select = "Prefabs/PanelUI/Pop_TipUI/NetAbnormity/PopPanel_tip_select";                                 //socket通讯异常或者请求超时，提示是否关闭游戏还是重试

    //-----------------图片------
    public static string IMG_loadPicFail = "Images/Common/loadPicFail";

    //-----------------Panel
    public const string Panel_PersonNext = "Prefabs/PanelUI/UI_Panel/PersonNextPanel";
    /// <summary>
    /// Opened by MainMediator on REQUEST_Bandage.
    /// </summary>
    public const string Panel_PersonBandage = "Prefabs/PanelUI/UI_Panel/PersonBandagePanel";
    public const string UP_Msg = "Prefabs/PanelUI/UI_Panel/UP_ShowTips";
    public const string Panel_BandageNext =   "Prefabs/PanelUI/UI_Panel/BandageNextPanel";       //解绷带下一步操作
    public const string Panel_WaysToTransmit = "Prefabs/PanelUI/UI_Panel/WaysToTransmitPanel";//转移方式
    public const string Panel_TransmitType = "Prefabs/PanelUI/UI_Panel/TransmitTypePanel";//搬运方式
    public const string Panel_CallHospital = "Prefabs/PanelUI/UI_Panel/CallHospitalPanel";                          //呼叫医院界面
    public const string Panel_FinishScore = "Prefabs/PanelUI/UI_Panel/FinishTaskScorePanel";                                          //完成任务和积分页面
    public const string Panel_LoadingUI = "Prefabs/PanelUI/UI_Panel/UP_Loading";
    public const string Panel_UnderstandingUI = "Prefabs/PanelUI/UI_Panel/UnderstandingPanel";                                  //了解这件事界面
    public const string Panel_CheckInjuryUI = "Prefabs/PanelUI/UI_Panel/CheckInjuryPanel";                                   //检查伤情

}

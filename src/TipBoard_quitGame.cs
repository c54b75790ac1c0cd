/// <summary>
/// 退出游戏提示框：点确定执行退出的回调
/// </summary>
public class TipBoard_quitGame : TipBoard_sure
{
}

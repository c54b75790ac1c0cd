/// <summary>
/// 全局事件名
/// </summary>
public class GameEvent
{
    /// <summary>
    /// Dispatched by Engine when the app regains focus after going to the background.
    /// </summary>
    public const string ResumeFormBackMode = "ResumeFormBackMode";
}

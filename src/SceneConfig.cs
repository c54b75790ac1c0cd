/// <summary>
/// 场景配置
/// </summary>
public class SceneConfig
{
    /// <summary>
    /// LoginModule and MainModule pass AccountLogin and Main to BaseModule through ToString.
    /// </summary>
    public enum SceneName
    {
        Welcome,
        AccountLogin,
        Main,
        CabinetProduction,
    }
}

/*
 * Module bound to the Main scene. On start it registers the main proxy, mediator and command and
 * initialises the AudioControlManager singleton. On dispose it removes the three registrations by
 * name but leaves the audio manager alone.
 */
using LogicEngine.Managers.Helper;

/// <summary>
/// 首页模块
/// </summary>
public class MainModule : BaseModule
{
    public MainModule() : base(SceneConfig.SceneName.Main.ToString())
    {
    }

    protected override void _Start()
    {
        facade.RegisterProxy(new MainProxy());
        facade.RegisterMediator(new MainMediator(_data));
        facade.RegisterCommand(MainCommand.NAME, typeof(MainCommand));
        _Singleton<AudioControlManager>.Instance.InitInstance();
    }

    protected override void _Dispose()
    {
        facade.RemoveProxy(MainProxy.NAME);
        facade.RemoveMediator(MainMediator.NAME);
        facade.RemoveCommand(MainCommand.NAME);
    }
}

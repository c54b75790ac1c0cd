/*
 * Module bound to the AccountLogin scene. On start it registers the login proxy, mediator and
 * command with the facade, and on dispose it removes them by name.
 */
using LogicEngine.Managers.Helper;

//登陆或注册模块
public class LoginModule : BaseModule
{
    public LoginModule() : base(SceneConfig.SceneName.AccountLogin.ToString())
    {
    }

    protected override void _Start()
    {


        facade.RegisterProxy(new LoginProxy());
        facade.RegisterMediator(new LoginMediator(_data));
        facade.RegisterCommand(LoginCommand.NAME, typeof(LoginCommand));


    }

    protected override void _Dispose()
    {
        facade.RemoveProxy(LoginProxy.NAME);
        facade.RemoveMediator(LoginMediator.NAME);
        facade.RemoveCommand(LoginCommand.NAME);

    }
}

/*
 * Mediator for the login scene. Its constructor requires the current LogicScene to be a LoginScene
 * and takes the LoginView from the scene's birthPos object. It subscribes to no notifications.
 */
using System.Collections.Generic;
using LogicEngine.Scene;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class LoginMediator : Mediator
{
    public static string NAME = "AccountLoginMediator";
    private LoginScene _scene;
    private LoginView _UI;


    public LoginMediator(object data) : base(NAME)
    {
        // Both checks throw while LoginModule registers this mediator if the active LogicScene is
        // missing or of another type.
        if (LogicScene.Instance == null)
        {
            throw new UnityException("App Error: Not exist Scene's instance.");
        }

        if (!(LogicScene.Instance is LoginScene))
        {
            throw new UnityException("App Error: Scene instance is not a AccountLoginScene.");
        }

        this._scene = LogicScene.Instance as LoginScene;
        GameObject go = this._scene.birthPos.gameObject;
        // _UI is null if the birthPos object has no LoginView.
        this._UI = go.GetComponent<LoginView>();
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>();
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {

            default:
                break;
        }
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }
}

/*
 * Mediator for the main scene. Its constructor requires the current LogicScene to be a MainScene
 * and takes the MainView from birthPos. It subscribes to three MainNotes names. Only
 * REQUEST_Bandage acts: it opens the bandage panel and keeps the returned object.
 */
using System.Collections.Generic;
using LogicEngine.Scene;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class MainMediator : Mediator
{
    public static string NAME = "MainMediator";
    private MainScene _scene;
    private MainView _UI;

    public MainMediator(object data) : base(NAME)
    {
        if (LogicScene.Instance == null)
        {
            throw new UnityException("App Error: Not exist Scene's instance.");
        }

        if (!(LogicScene.Instance is MainScene))
        {
            throw new UnityException("App Error: Scene instance is not a MainScene.");
        }

        this._scene = LogicScene.Instance as MainScene;
        GameObject go = this._scene.birthPos.gameObject;
        this._UI = go.GetComponent<MainView>();
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> lists = new List<string>();
        // Only names listed here reach HandleNotification, so a new note must be added both here
        // and to the switch.
        lists.Add(MainNotes.REQUEST_Test);
        lists.Add(MainNotes.REQUEST_Next);
        lists.Add(MainNotes.REQUEST_Bandage);
        return lists;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case MainNotes.REQUEST_Test:
                
                break;
            case MainNotes.REQUEST_Bandage:
                // Each REQUEST_Bandage shows the panel at the origin and replaces the stored
                // reference with the newly returned object.
                _BandagePersonPanel= UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.Panel_PersonBandage, Vector3.zero);
                break;
            case MainNotes.REQUEST_Next:
               
                break;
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
    /// <summary>
    /// Public panel references; only _BandagePersonPanel is assigned in this class.
    /// </summary>
    public GameObject _NextPersonPanel;
    public GameObject _BandagePersonPanel;
    public GameObject _BandageNextPanel;
}

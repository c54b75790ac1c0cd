// Stand-in content, not the game's scenes or art: plain placeholders for the scenes AccountLogin, Main and
// zhuiluoshoushang, for each panel prefab the scripts open and for the assets they load from Resources, holding only
// the objects and components that the scripts look up or hold in fields, under the names they look for. Art and sound
// are blank.
using System;
using LogicEngine.Scene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Content
{
    public static void Register()
    {
        EngineHost.AddScene("AccountLogin", () => SceneRoot<LoginScene>().birthPos = new GameObject("birthPos", typeof(LoginView)).transform);
        EngineHost.AddScene("Main", BuildMain);
        EngineHost.AddScene("zhuiluoshoushang", BuildInjuryScene);

        EngineHost.AddAsset("Pivot", () => new GameObject("Pivot", typeof(MeshRenderer)));
        EngineHost.AddAsset(ResConfig.IMG_loadPicFail, () => new Texture2D(64, 64) { name = "loadPicFail" });

        Panel<LoadingUI>(ResConfig.Panel_LoadingUI, (p, ui) =>
        {
            ui.loadingText = Label("lb_loading", p);
            ui.image = Ui("img_loading", p).AddComponent<Image>();
            ui.sprite = new Sprite[] { new Sprite(), new Sprite() };
        });
        Panel<CheckInjuryMono>(ResConfig.Panel_CheckInjuryUI, null);
        Panel<PersonNextMono>(ResConfig.Panel_UnderstandingUI, (p, ui) =>
        {
            ui.mUnderstandBtn = Button("btn_understand", p);
            ui.mNotUnderstandBtn = Button("btn_notUnderstand", p);
            ui.mNextBtn = Button("btn_next", p);
        });
        Panel<PersonBandageMono>(ResConfig.Panel_PersonBandage, (p, ui) =>
        {
            ui.mBandageBtn = Button("btn_bandage", p);
            ui.mNotBandageBtn = Button("btn_notBandage", p);
        });
        Panel<BandageNextMono>(ResConfig.Panel_BandageNext, (p, ui) => ui.mBandageNextBtn = Button("btn_next", p));
        Panel<PanelUI_Base>(ResConfig.Panel_WaysToTransmit, (p, ui) => DelayCall(p, "btn_waysToTransmit", ResConfig.Panel_TransmitType));
        Panel<PanelUI_Base>(ResConfig.Panel_TransmitType, (p, ui) => DelayCall(p, "btn_transmitType", ResConfig.Panel_CallHospital));
        Panel<CallHospitalMono>(ResConfig.Panel_CallHospital, (p, ui) =>
        {
            ui.mPhoneBtn = Button("btn_phone", p);
            ui.mTopLabel = Label("lb_number", p);
            GameObject pad = ui.mPhoneNumberContain = Ui("phoneNumberContain", p);
            ui.mPhoneNumberContain.SetActive(false);
            GameObject[] keys = new GameObject[12];
            string[] labels = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "*", "#" };
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i] = Button(i == 10 ? "btn_mi" : i == 11 ? "btn_jing" : "btn_" + labels[i], pad);
                Label("lb_key", keys[i]).text = labels[i];
            }
            ui.mNumberOne = keys[0]; ui.mNumberTwo = keys[1]; ui.mNumberThree = keys[2];
            ui.mNumberFour = keys[3]; ui.mNumberFive = keys[4]; ui.mNumberSix = keys[5];
            ui.mNumberSevan = keys[6]; ui.mNumberEight = keys[7]; ui.mNumberNine = keys[8];
            ui.mNumberZero = keys[9]; ui.mNumberMi = keys[10]; ui.mNumberJing = keys[11];
            ui.mNumberCall = Button("btn_call", pad);
            ui.mNumberDelete = Button("btn_delete", pad);
            ui.mNumberDelete.SetActive(false);
        });
        Panel<FinisTaskScoreMono>(ResConfig.Panel_FinishScore, (p, ui) =>
        {
            ui.mFinshScore = Label("lb_score", p);
            ui.mFailToSave = Ui("img_fail", p, typeof(Image));
            ui.mScussToSave = Ui("img_success", p, typeof(Image));
            ui.mQuitGame = Button("btn_quit", p);
        });
        Panel<CapTips>(ResConfig.UP_Msg, (p, ui) =>
        {
            ui.text = Label("lb_tips", p);
            ui.rect = p.GetComponent<RectTransform>();
        });
        Panel<NetWaitingUI>(ResConfig.NetWaiting_PANEL, (p, ui) =>
        {
            ui.im_back = p.AddComponent<Image>();
            ui.im_pink = Ui("img_waiting", p).AddComponent<Image>();
        });
        Panel<TipBoard_sure>(ResConfig.PopPanel_SureTip, Tip);
        Panel<TipBoard_quitGame>(ResConfig.PopPanel_QuitGame, Tip);
        Panel<TipBoard_select>(ResConfig.PopPanel_tip_select, (p, ui) =>
        {
            Tip(p, ui);
            ui.lb_contentInfo = Label("lb_content", p);
            ui.btn_quit = Button("btn_quit", p);
        });
        Panel<SceneLogMono>(ResConfig.PopSceneLogPanel, (p, ui) =>
        {
            ui.mScenceLogText = Label("lb_log", Ui("content", p));
            ui.mScenceLogText.gameObject.SetActive(false);
            ui.mLogColor = Color.white;
            ui.mWarnColor = Color.yellow;
            ui.mErrorColor = Color.red;
            ui.mCloseBtn = Button("btn_close", p).AddComponent<Button>();
            ui.mClearConsiveBtn = Button("btn_clear", p).AddComponent<Button>();
        });
    }

    static void Tip(GameObject p, TipBoard_sure ui)
    {
        ui.lb_tipTitle = Label("lb_title", p);
        ui.btn_sure = Button("btn_sure", p);
    }

    // 运输界面没有脚本：预制体里的按钮点击后由 DelayTimeCallUI 在5秒后打开下一个界面
    static void DelayCall(GameObject p, string button, string nextPanel)
    {
        DelayCallButton wiring = Button(button, p).AddComponent<DelayCallButton>();
        wiring.delayCall = p.AddComponent<DelayTimeCallUI>();
        wiring.nextPanel = nextPanel;
    }

    // 代替预制体按钮的序列化事件连线：字段随副本复制，点击经 UGUIEventTriggerListener 调用
    class DelayCallButton : MonoBehaviour
    {
        public DelayTimeCallUI delayCall;
        public string nextPanel;

        void Awake()
        {
            UGUIEventTriggerListener.Get(gameObject).onClick = go => delayCall.OnCallHospitionEvent(nextPanel);
        }
    }

    // 界面的根节点、3D界面的根节点与事件系统，加上场景脚本
    static T SceneRoot<T>() where T : LogicScene
    {
        GameObject ui2D = Ui("UIRoot", null, typeof(CanvasScaler), typeof(GraphicRaycaster));
        ui2D.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        GameObject ui3D = Ui("Canvas_3D", null, typeof(GraphicRaycaster));
        new GameObject("EventSystem", typeof(EventSystem));
        T scene = new GameObject(typeof(T).Name).AddComponent<T>();
        scene.uiRoot2D = ui2D.transform;
        scene.uiRoot3D = ui3D.transform;
        return scene;
    }

    static void BuildMain()
    {
        SceneRoot<MainScene>().birthPos = new GameObject("birthPos", typeof(MainView)).transform;
        AllAudioMono audio = new GameObject("Audio", typeof(AudioSource)).AddComponent<AllAudioMono>();
        foreach (AudioControlManager.AudioTypeName prompt in Enum.GetValues(typeof(AudioControlManager.AudioTypeName)))
        {
            if (prompt != AudioControlManager.AudioTypeName.None)
            {
                audio.audioList.Add(AudioClip.Create(prompt.ToString(), 88200, 1, 44100, false));
            }
        }
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 2f, -6f);
        camera.AddComponent<TouchCamera>().target = new GameObject("TargetCenter").transform;
    }

    // 伤员、包扎后的模型与可选的道具，都先隐藏，由AllModelData显示
    static void BuildInjuryScene()
    {
        AllModelData data = new GameObject("AllModelData").AddComponent<AllModelData>();

        GameObject casualty = Model("zhuiloushoushang", 3f);
        PersonHrutMono hurt = casualty.AddComponent<PersonHrutMono>();
        hurt.mManMeshGo = new GameObject("man_mesh", typeof(BoxCollider));
        hurt.mManMeshGo.transform.SetParent(casualty.transform, false);

        GameObject splinted = Model("baozha", 4f);
        BaoZhaAnimtion splint = splinted.AddComponent<BaoZhaAnimtion>();
        splint.anim = splinted.GetComponent<Animation>();
        splint.posVec = Point("cameraPoint_baozha", new Vector3(0f, 1.5f, -2.5f));

        GameObject props = new GameObject("SelectModelForPerson");
        SelectModelForPerson select = props.AddComponent<SelectModelForPerson>();
        select.mRopeObject = Prop("bengdai", props);
        select.mPlasticPipe = Prop("suliaoguan", props);
        select.mThinBoard = Prop("bomuban", props);
        select.mShortRebar = Prop("duangangjin", props);
        select.mSetPointObjcet = Point("cameraPoint_props", new Vector3(1f, 1.5f, -3f));
        props.SetActive(false);

        data.listObject.Add(casualty);
        data.listObject.Add(splinted);
        data.baoZhaObjectList.Add(props);
    }

    // 带一个 "Take 001" 片段的模型
    static GameObject Model(string name, float clipLength)
    {
        GameObject model = new GameObject(name, typeof(Animation));
        Animation animation = model.GetComponent<Animation>();
        animation.clip = new AnimationClip { length = clipLength };
        animation.AddClip(animation.clip, "Take 001");
        model.SetActive(false);
        return model;
    }

    static GameObject Prop(string name, GameObject parent)
    {
        GameObject prop = new GameObject(name, typeof(BoxCollider));
        prop.transform.SetParent(parent.transform, false);
        return prop;
    }

    static GameObject Point(string name, Vector3 position)
    {
        GameObject point = new GameObject(name);
        point.transform.position = position;
        point.transform.localEulerAngles = new Vector3(20f, 0f, 0f);
        return point;
    }

    static void Panel<T>(string path, Action<GameObject, T> fill) where T : PanelUI_Base
    {
        EngineHost.AddAsset(path, () =>
        {
            GameObject panel = Ui(path.Substring(path.LastIndexOf('/') + 1), null);
            T script = panel.AddComponent<T>();
            if (fill != null)
            {
                fill(panel, script);
            }
            return panel;
        });
    }

    static GameObject Ui(string name, GameObject parent, params Type[] components)
    {
        Type[] all = new Type[components.Length + 1];
        all[0] = typeof(RectTransform);
        components.CopyTo(all, 1);
        GameObject go = new GameObject(name, all);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    static Text Label(string name, GameObject parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    static GameObject Button(string name, GameObject parent)
    {
        return Ui(name, parent, typeof(Image));
    }
}

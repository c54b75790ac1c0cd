/*
 * Drives the app's panels end to end. Each test starts from the main scene, opens a panel or calls
 * a manager, clicks buttons by object name, and checks texts, shown panels and the last voice
 * prompt. Many checks need EngineHost.Step or Run first, because closing, destroying and timed
 * effects land only on a later frame or after simulated time. The score comes from the
 * ScoreSingleManager singleton, so a wrong choice made before opening the score panel is what that
 * panel shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The call pad, the score, prompts, tips, the delayed panel, the panel manager, the scene log and the models
public class PanelTests
{
    public PanelTests()
    {
        // xUnit builds a new instance for each test, so every test starts from the main scene.
        Play.ToMain();
    }

    [Fact]
    public void DialPadBuildsTheNumberAndOnly120OpensTheScore()
    {
        Play.Open(ResConfig.Panel_CallHospital);
        Assert.Equal("EmergencyCall", Play.Prompt);
        // The digit keys cannot be clicked until btn_phone opens the pad.
        Assert.False(Play.Click("btn_1"));
        Play.Click("btn_phone");
        // Calling 110 gives a tip instead of a call.
        Play.Press("btn_1", "btn_1", "btn_0", "btn_call");
        Assert.Equal("匪警电话", Play.Text("lb_tips"));
        // Delete clears the number and hides its own button.
        Play.Click("btn_delete");
        Assert.Equal("", Play.Text("lb_number"));
        Assert.Null(GameObject.Find("btn_delete"));
        // Only 120 closes the call panel and opens the score panel, one frame later.
        Play.Press("btn_1", "btn_2", "btn_0", "btn_call");
        EngineHost.Step();
        Assert.True(Play.Shown("FinishTaskScorePanel"));
        Assert.False(Play.Shown("CallHospitalPanel"));
    }

    [Fact]
    public void DialPadTellsOtherNumbersApartAndHidesAgain()
    {
        Play.Open(ResConfig.Panel_CallHospital);
        Play.Click("btn_phone");
        Dictionary<string, string> tips = new Dictionary<string, string>
        {
            { "119", "火警电话" }, { "122", "道路交通事故电话" }, { "12*#", "拨打的电话是空号" }
        };
        foreach (KeyValuePair<string, string> call in tips)
        {
            foreach (char digit in call.Key)
            {
                // * and # have their own button names, and the other digits map to btn_ plus the
                // digit.
                Play.Click(digit == '*' ? "btn_mi" : digit == '#' ? "btn_jing" : "btn_" + digit);
            }
            Assert.Equal(call.Key, Play.Text("lb_number"));
            Play.Click("btn_call");
            Assert.Equal(call.Value, Play.Text("lb_tips"));
            Play.Click("btn_delete");
            EngineHost.Run(2f);
        }
        // A second press of btn_phone hides the pad again.
        Play.Click("btn_phone");
        Assert.Null(GameObject.Find("phoneNumberContain"));
    }

    [Fact]
    public void FullScoreShowsSuccessAndTheQuitButtonQuits()
    {
        // With no wrong choice the score is 100, and the success image and voice show.
        Play.Open(ResConfig.Panel_FinishScore);
        Assert.Equal("100", Play.Text("lb_score"));
        Assert.NotNull(GameObject.Find("img_success"));
        Assert.Null(GameObject.Find("img_fail"));
        Assert.Equal("SuccessFamily", Play.Prompt);
        Play.Click("btn_quit");
        // Quitting takes effect one frame later.
        EngineHost.Step();
        Assert.True(EngineHost.hasQuit);
    }

    [Fact]
    public void ScoreIsFlooredAndStopsAtZeroWithFailureShown()
    {
        ScoreSingleManager score = _Singleton<ScoreSingleManager>.Instance;
        // One wrong choice made before opening gives 83, the failure image and the failure voice.
        score.ChoseWroneScroe();
        Play.Open(ResConfig.Panel_FinishScore);
        Assert.Equal("83", Play.Text("lb_score"));
        Assert.NotNull(GameObject.Find("img_fail"));
        Assert.Equal("FailureOfPersonnel", Play.Prompt);
        // One wrong choice gives 83 after flooring, so each costs more than 16, and seven in all
        // exceed 100. The score stops at 0 instead of going negative.
        for (int i = 0; i < 6; i++)
        {
            score.ChoseWroneScroe();
        }
        Assert.Equal(0, score.GetScoreNumber());
    }

    [Fact]
    public void PromptPlaysTheClipOfItsNameAndAnUnknownOneLogsAnError()
    {
        List<string> errors = new List<string>();
        // Collects only error-level logs while the two prompts are played.
        Application.LogCallback capture = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        Application.logMessageReceived += capture;
        // A named clip plays and becomes the prompt. None logs exactly one error and leaves the
        // prompt as it was.
        _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.WayWithLaw);
        _Singleton<AudioControlManager>.Instance.OnPlayAudioFromByName(AudioControlManager.AudioTypeName.None);
        Application.logMessageReceived -= capture;
        Assert.Equal("WayWithLaw", Play.Prompt);
        Assert.True(GameObject.Find("Audio").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new[] { "没有该类型的语音" }, errors);
    }

    [Fact]
    public void TipIsSizedToItsTextRisesHoldsAndCloses()
    {
        MessageBox.showTips("abcd");
        GameObject tip = GameObject.Find("UP_ShowTips");
        // Four characters give a 48 by 14 label, and the frame adds 60 to that to make 108.
        Assert.True(GameObject.Find("lb_tips").GetComponent<RectTransform>().sizeDelta == new Vector2(48, 14));
        RectTransform frame = tip.GetComponent<RectTransform>();
        Assert.Equal(108f, frame.sizeDelta.x);
        // The tip rises to 80 within 0.4 s and holds through 1.3 s. It then moves to 160 by 1.7 s
        // and is destroyed.
        EngineHost.Run(0.4f);
        Assert.Equal(80f, frame.anchoredPosition3D.y, 3);
        EngineHost.Run(0.9f);
        Assert.Equal(80f, frame.anchoredPosition3D.y, 3);
        EngineHost.Run(0.4f);
        Assert.Equal(160f, frame.anchoredPosition3D.y, 3);
        Assert.False(Play.Shown("UP_ShowTips"));
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(tip == null);
    }

    [Fact]
    public void DelayedCallOpensTheNamedPanelFiveSecondsLater()
    {
        // The delay is five seconds: the panel is not open at 4.9 s and is open at 5.1 s.
        new GameObject("delay").AddComponent<DelayTimeCallUI>().OnCallHospitionEvent(ResConfig.Panel_CallHospital);
        EngineHost.Run(4.9f);
        Assert.False(Play.Shown("CallHospitalPanel"));
        EngineHost.Run(0.2f);
        Assert.True(Play.Shown("CallHospitalPanel"));
    }

    [Fact]
    public void PanelManagerNumbersCopiesFreezesAndCloses()
    {
        UGUIPanelUIManager panels = UGUIPanelUIManager.instance;
        // Each copy of the same panel gets the next free suffix and is parented to UIRoot.
        GameObject first = panels.ShowUIPanel(ResConfig.PopPanel_SureTip);
        GameObject second = panels.ShowUIPanel(ResConfig.PopPanel_SureTip);
        GameObject third = panels.ShowUIPanel(ResConfig.PopPanel_SureTip);
        Assert.Equal(new[] { "PopPanel_SureTip", "PopPanel_SureTip_1", "PopPanel_SureTip_2" }, new[] { first.name, second.name, third.name });
        Assert.Same(GameObject.Find("UIRoot").transform, second.transform.parent);

        // Freezing hides the panel and returns its name. IsPanelShow counts frozen panels only
        // when its second argument is true.
        Assert.Equal("PopPanel_SureTip_1", panels.FreezeHideUIPanel("PopPanel_SureTip_1"));
        Assert.False(second.activeSelf);
        Assert.False(panels.IsPanelShow("PopPanel_SureTip_1"));
        Assert.True(panels.IsPanelShow("PopPanel_SureTip_1", true));
        Assert.Same(second, panels.UnfreezeUIPanel("PopPanel_SureTip_1"));
        Assert.True(second.activeSelf);

        // Destroy lands a frame later, and the freed suffix _1 is then reused.
        panels.CloseUIPanel(second);
        EngineHost.Step();
        Assert.True(second == null);
        Assert.Equal("PopPanel_SureTip_1", panels.ShowUIPanel(ResConfig.PopPanel_SureTip).name);

        panels.CloseUIPanel(first);
        EngineHost.Step();
        // Once the unsuffixed panel is closed, asking by the base name finds the frozen copy _2.
        panels.FreezeHideUIPanel("PopPanel_SureTip_2");
        Assert.True(panels.IsPanelShow("PopPanel_SureTip", true));
        Assert.Same(third, panels.UnfreezeUIPanel("PopPanel_SureTip"));
        Assert.True(third.activeSelf);

        // 没有 PanelUI_Base 的面板：第二个也编号，且不算退出面板
        EngineHost.AddAsset("Bare", () => new GameObject("Bare"));
        // A bare asset without PanelUI_Base is numbered too, but it does not count as a quit
        // panel. Escape then opens one that does.
        panels.ShowUIPanel("Bare");
        Assert.Equal("Bare_1", panels.ShowUIPanel("Bare").name);
        Assert.False(panels.ExsistAnySystemToQuitPanel());
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.True(panels.ExsistAnySystemToQuitPanel());
    }

    [Fact]
    public void SceneLogKeepsTenColouredLinesAndClearsAndCloses()
    {
        new GameObject("log", typeof(OutLog), typeof(SceneLogBridge));
        // SceneLogBridge builds the log panel on the first frame.
        EngineHost.Step();
        Debug.LogWarning("first");
        Transform lines = GameObject.Find("SceneLogPanel/content").transform;
        // Child 0 of the content is not a log line. The first entry is at child 1, yellow for a
        // warning, with the crash prefix.
        Assert.Equal(Color.yellow, lines.GetChild(1).GetComponent<Text>().color);
        Assert.StartsWith("crash  Content-->first", lines.GetChild(1).GetComponent<Text>().text);
        for (int i = 0; i < 10; i++)
        {
            Debug.LogError("error " + i);
        }
        // Eleven entries leave 11 children, so ten lines are kept and one entry has been dropped.
        Assert.Equal(11, lines.childCount);
        Assert.Equal(Color.red, lines.GetChild(1).GetComponent<Text>().color);
        EngineHost.Step();
        Play.Click("btn_clear");
        // Clearing leaves only the child that is not a log line.
        Assert.Equal(1, lines.childCount);
        Play.Click("btn_close");
        EngineHost.Step();
        Assert.False(Play.Shown("SceneLogPanel"));
        // Any new log reopens the closed panel.
        Debug.Log("again");
        Assert.True(Play.Shown("SceneLogPanel"));
    }

    [Fact]
    public void ModelDataShowsOneModelOnePropAndTogglesColliders()
    {
        // Waits for the model data to exist and the loading panel to go.
        Play.Until(() => AllModelData.instance != null && !Play.Shown("UP_Loading"));
        AllModelData data = AllModelData.instance;
        // Select returns the model by name, and an unknown name gives null.
        Assert.Equal("baozha", data.GetSelectListObject("baozha").name);
        Assert.Null(GameObject.Find("zhuiloushoushang"));
        Assert.Null(data.GetSelectListObject("unknown"));
        Assert.Null(GameObject.Find("baozha"));
        // The prop list for baozha is active, and all colliders under it switch off and on
        // together.
        GameObject props = data.GetPropListObject("baozha", "SelectModelForPerson");
        Assert.True(props.activeSelf);
        data.FromNameToSetBoxcollideProp("baozha", false);
        Assert.All(props.GetComponentsInChildren<BoxCollider>(), c => Assert.False(c.enabled));
        data.FromNameToSetBoxcollideProp("baozha", true);
        Assert.All(props.GetComponentsInChildren<BoxCollider>(), c => Assert.True(c.enabled));
        // A name with no prop list gives null and also hides the baozha props.
        Assert.Null(data.GetPropListObject("Bed", "SelectModelForPerson"));
        Assert.False(props.activeSelf);
    }
}

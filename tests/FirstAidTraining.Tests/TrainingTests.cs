/*
 * Scenario tests that play the training through Play, from booting, with or without the login,
 * through the casualty check, the understanding and splint choices and the prop selection, to
 * transport and the phone call. Each test boots fresh and advances simulated time with Play.Until
 * or EngineHost.Run. They assert shown panels, prompt clip names, scores and scene objects at each
 * stage.
 */
using System.Collections.Generic;
using LogicEngine.Scene;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// From the boot through the training and the transport choice to the call
public class TrainingTests
{
    [Fact]
    public void BootGoesThroughLoginToMainAndOpensTheLoadingPanel()
    {
        Play.Boot(Engine.FirstModuleEnum.LoginModule);
        // The login scene must come first. Main then replaces it, and the login mediator is
        // removed while the main one is registered.
        Assert.True(Play.Until(() => LogicScene.Instance is LoginScene));
        Assert.NotNull(Facade.Instance.RetrieveMediator(LoginMediator.NAME));
        Assert.True(Play.Until(() => Play.Shown("UP_Loading")));
        Assert.IsType<MainScene>(LogicScene.Instance);
        Assert.NotNull(Facade.Instance.RetrieveMediator(MainMediator.NAME));
        Assert.Null(Facade.Instance.RetrieveMediator(LoginMediator.NAME));
    }

    [Fact]
    public void MainModuleAsFirstModuleSkipsTheLogin()
    {
        List<string> loaded = new List<string>();
        // Records every scene loaded during ToMain. Only Main is expected, which shows no login
        // scene loaded.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> record = (scene, mode) => loaded.Add(scene.name);
        SceneManager.sceneLoaded += record;
        Play.ToMain();
        SceneManager.sceneLoaded -= record;
        Assert.Equal(new[] { "Main" }, loaded);
    }

    [Fact]
    public void LoadingCountsOneToAHundredAndShowsTheCasualty()
    {
        Play.ToMain();
        List<int> shown = new List<int>();
        // Samples the loading label each frame and stops once the label is gone. Text such as
        // "42%" is parsed after trimming the %, and empty text counts as 0 and is skipped. A
        // percent is recorded only when it differs from the last recorded one.
        Play.Until(() =>
        {
            GameObject label = GameObject.Find("lb_loading");
            if (label == null)
            {
                return true;
            }
            string text = label.GetComponent<UnityEngine.UI.Text>().text;
            int percent = text.Length > 0 ? int.Parse(text.TrimEnd('%')) : 0;
            if (percent > 0 && (shown.Count == 0 || shown[shown.Count - 1] != percent))
            {
                shown.Add(percent);
            }
            return false;
        });
        Assert.Equal(100, shown.Count);
        Assert.Equal(1, shown[0]);
        Assert.Equal(100, shown[99]);
        Assert.IsType<MainScene>(LogicScene.Instance);
        Assert.NotNull(GameObject.Find("zhuiloushoushang"));
        // One more frame before the prompt clip is checked.
        EngineHost.Step();
        Assert.Equal("CarelessEvent", Play.Prompt);
    }

    [Fact]
    public void CasualtyAnswersOneClickAfterTheFallThenAsksIfHeUnderstands()
    {
        Play.ToCasualty();
        // A click right after arrival is refused. The check panel must then show within 3.5 s.
        Assert.False(Play.Click("man_mesh"));
        Assert.True(Play.Until(() => Play.Shown("CheckInjuryPanel"), 3.5f));
        Assert.True(Play.Click("man_mesh"));
        Assert.Equal("身体无动弹", Play.Text("lb_tips"));
        // A second click after the answer is refused.
        Assert.False(Play.Click("man_mesh"));
        // The understanding panel must appear between 1.9 s and 2.1 s after the answered click.
        EngineHost.Run(1.9f);
        Assert.False(Play.Shown("CheckInjuryPanel"));
        Assert.False(Play.Shown("UnderstandingPanel"));
        EngineHost.Run(0.2f);
        Assert.True(Play.Shown("UnderstandingPanel"));
        Assert.Equal("CheckSanity", Play.Prompt);
    }

    [Fact]
    public void UnderstandingCostsThreeChoicesAndGoesToTransport()
    {
        Play.ToUnderstanding();
        Play.Click("btn_understand");
        EngineHost.Step();
        // Understanding gives a score of 50 and goes straight to transport.
        Assert.Equal(50, Play.Score);
        Assert.True(Play.Shown("WaysToTransmitPanel"));
        Assert.False(Play.Shown("UnderstandingPanel"));
    }

    [Fact]
    public void NotUnderstandingLeadsToTheSplintChoiceAndSplintingShowsTheProps()
    {
        Play.ToUnderstanding();
        Play.Click("btn_notUnderstand");
        EngineHost.Step();
        Assert.True(Play.Shown("PersonBandagePanel"));
        Assert.Equal("WhetherCatagma", Play.Prompt);
        Play.Click("btn_bandage");
        EngineHost.Step();
        Assert.True(Play.Shown("BandageNextPanel"));
        Assert.NotNull(GameObject.Find("SelectModelForPerson/bengdai"));
        // Choosing the splint leaves the score at 100 and shows the bengdai prop under
        // SelectModelForPerson.
        Assert.Equal(100, Play.Score);
    }

    [Fact]
    public void NoSplintCostsOneChoiceAndGoesToTransport()
    {
        Play.ToUnderstanding();
        Play.Click("btn_notUnderstand");
        EngineHost.Step();
        Play.Click("btn_notBandage");
        EngineHost.Step();
        // Declining the splint gives 83, and no prop holder is created.
        Assert.Equal(83, Play.Score);
        Assert.True(Play.Shown("WaysToTransmitPanel"));
        Assert.Null(GameObject.Find("SelectModelForPerson"));
    }

    [Fact]
    public void NextRefusesTooFewOrNoRopeAndCountsWrongProps()
    {
        Play.ToProps();
        // Next with nothing selected shows the too-few message.
        Play.Click("btn_next");
        Assert.Equal("请选择超过两个物体", Play.Text("lb_tips"));
        Play.Click("bomuban");
        Play.Click("suliaoguan");
        // A clicked prop is no longer found in the scene.
        Assert.Null(GameObject.Find("bomuban"));
        Play.Click("btn_next");
        // Two props without the rope keep the prop panel open.
        Assert.True(Play.Shown("BandageNextPanel"));
        Play.Click("bengdai");
        Play.Click("btn_next");
        // Adding the rope passes. suliaoguan takes the score from 100 to 66, the scene switches to
        // baozha, and duangangjin's collider is off, so clicking it fails.
        EngineHost.Step();
        Assert.Equal(66, Play.Score);
        Assert.False(Play.Shown("BandageNextPanel"));
        Assert.NotNull(GameObject.Find("baozha"));
        Assert.Null(GameObject.Find("zhuiloushoushang"));
        Assert.False(GameObject.Find("duangangjin").GetComponent<BoxCollider>().enabled);
        Assert.False(Play.Click("duangangjin"));
    }

    [Fact]
    public void NextTellsTheMissingRopeApart()
    {
        Play.ToProps();
        Play.Click("bomuban");
        Play.Click("duangangjin");
        Play.Click("btn_next");
        Assert.Equal("请选择绳索", Play.Text("lb_tips"));
        // Being refused for the missing rope leaves the score at 100.
        Assert.Equal(100, Play.Score);
    }

    [Fact]
    public void SplintAnimationOpensTransportOnceThenTheTransportButtonsLeadToTheCallAndTheScore()
    {
        Play.ToProps();
        Play.Click("bengdai");
        Play.Click("duangangjin");
        Play.Click("bomuban");
        Play.Click("btn_next");
        Transform camera = Camera.main.transform;
        Vector3 point = GameObject.Find("cameraPoint_baozha").transform.position;
        // The camera must close at least half its distance to cameraPoint_baozha within 2 s.
        float before = Vector3.Distance(camera.position, point);
        EngineHost.Run(2f);
        Assert.True(Vector3.Distance(camera.position, point) < before / 2f);
        Assert.Equal("MedicalTreatment", Play.Prompt);
        Assert.False(Play.Shown("WaysToTransmitPanel"));
        EngineHost.Run(2.5f);
        Assert.True(Play.Shown("WaysToTransmitPanel"));
        // The transport panel appears after a further 2.5 s and only once. No second entry keyed
        // WaysToTransmitPanel_1 exists.
        Assert.False(UGUIPanelUIManager.instance.dic_activityPanelUI.ContainsKey("WaysToTransmitPanel_1"));

        Assert.True(Play.Click("btn_waysToTransmit"));
        // The next step must not be shown at 4.9 s after the click but ready by 5.1 s.
        EngineHost.Run(4.9f);
        Assert.False(Play.Shown("TransmitTypePanel"));
        EngineHost.Run(0.2f);
        Assert.True(Play.Click("btn_transmitType"));
        EngineHost.Run(5.1f);
        Play.Click("btn_phone");
        // Dials 1, 2, 0 and then presses call. The result shows 83 with the fail image.
        Play.Press("btn_1", "btn_2", "btn_0", "btn_call");
        EngineHost.Step();
        Assert.Equal("83", Play.Text("lb_score"));
        Assert.NotNull(GameObject.Find("img_fail"));
    }
}

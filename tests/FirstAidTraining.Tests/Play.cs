/*
 * Helpers that boot the engine and drive it from tests. Boot clears the host, closes the socket
 * manager, registers content and resets panel data, then adds an Engine whose firstModule is
 * chosen by the caller. Until advances simulated time in 1/60 s steps, and Live steps in real
 * time. The To* methods chain, each starting from the previous one, to reach the main loading
 * screen, the casualty, the understanding panel and the prop choice. Click, Text and Prompt find
 * objects by name through GameObject.Find.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Boots the game on the stand-in content as the host does, and plays it frame by frame.
static class Play
{
    public static Engine Boot(Engine.FirstModuleEnum first = Engine.FirstModuleEnum.MainModule)
    {
        EngineHost.Reset();
        LogicEngine.Managers.SocketManager.instance.Close();
        Content.Register();
        UGUIPanelUIManager.instance.ResetData();
        Engine engine = new GameObject("Engine").AddComponent<Engine>();
        engine.firstModule = first;
        return engine;
    }

    /// <summary>
    /// Each loop pass counts 1/60 s, so the default 10 s allows about 600 host steps. done() is
    /// checked once more at the end, so false means the budget ran out first.
    /// </summary>
    public static bool Until(Func<bool> done, float seconds = 10f)
    {
        for (float t = 0f; t < seconds && !done(); t += 1f / 60f)
        {
            EngineHost.Step();
        }
        return done();
    }

    // 与 socket 线程一起运行：每帧等一下真实时间
    public static bool Live(Func<bool> done, float seconds = 5f)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        // The limit is wall-clock time. With a 15 ms sleep before each step, 5 s gives at most
        // about 300 steps.
        while (!done() && clock.Elapsed.TotalSeconds < seconds)
        {
            System.Threading.Thread.Sleep(15);
            EngineHost.Step();
        }
        return done();
    }

    public static bool Click(string name)
    {
        // GameObject.Find only returns active objects. The bool is whatever EngineHost.Click
        // reports for the object it found.
        return EngineHost.Click(GameObject.Find(name));
    }

    public static void Press(params string[] keys)
    {
        // Clicks each key in order and ignores each result.
        foreach (string key in keys)
        {
            Click(key);
        }
    }

    public static bool Shown(string panel)
    {
        return UGUIPanelUIManager.instance.IsPanelShow(panel);
    }

    // 打开后再走一帧，让面板的 Start 完成初始化
    public static void Open(string panel)
    {
        UGUIPanelUIManager.instance.ShowUIPanel(panel);
        EngineHost.Step();
    }

    public static string Text(string name)
    {
        // Throws if no active object has this name or the object has no Text.
        return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    public static string Prompt
    {
        // Reads the name of the clip currently set on the AudioSource of the Audio object.
        get { return GameObject.Find("Audio").GetComponent<AudioSource>().clip.name; }
    }

    public static double Score
    {
        get { return _Singleton<ScoreSingleManager>.Instance.GetScoreNumber(); }
    }

    // 记下引擎的日志
    public static List<string> Logs()
    {
        List<string> logs = new List<string>();
        // The handler is never removed, so the list keeps collecting every later log message.
        Application.logMessageReceived += (text, stack, type) => logs.Add(text);
        return logs;
    }

    public static void ToMain()
    {
        Boot();
        Until(() => Shown("UP_Loading"));
    }

    public static void ToCasualty()
    {
        ToMain();
        // The casualty counts as reached once zhuiloushoushang exists and the loading panel has
        // closed.
        Until(() => GameObject.Find("zhuiloushoushang") != null && !Shown("UP_Loading"));
    }

    public static void ToUnderstanding()
    {
        ToCasualty();
        Until(() => Shown("CheckInjuryPanel"));
        Click("man_mesh");
        Until(() => Shown("UnderstandingPanel"));
        // One more frame after the panel shows, before tests click its buttons.
        EngineHost.Step();
    }

    public static void ToProps()
    {
        ToUnderstanding();
        Click("btn_notUnderstand");
        // Chooses not understanding and then the splint, stepping after each click so the next
        // panel is in place.
        EngineHost.Step();
        Click("btn_bandage");
        EngineHost.Step();
    }
}

/*
 * Tests of the utility helpers: TimeGlobalUtil's time, text and click helpers, string encoding and
 * JSON checks, GUID generation, vector extensions, recursive layer setting, LogicEngineLogger
 * filtering and formatting, and PostEffectBase's material creation. Each test starts from
 * EngineHost.Reset.
 */
using System.Collections.Generic;
using System.Text;
using LogicEngine.Log;
using UnityEngine;
using Xunit;

// The utilities
public class UtilityTests
{
    public UtilityTests()
    {
        EngineHost.Reset();
    }

    [Fact]
    public void TimeGlobalUtilFormatsGapsCutsTextAndLimitsClicks()
    {
        // 90061 s is 86400 + 3600 + 60 + 1, which is one day, hour, minute and second. A start
        // after the end gives all zeros.
        Assert.Equal("1天1时1分1秒", TimeGlobalUtil.GetTimeGap(0, 90061));
        Assert.Equal("0天0时0分0秒", TimeGlobalUtil.GetTimeGap(100, 50));
        Assert.Equal("05", TimeGlobalUtil.FillFoTwo("5"));
        Assert.Equal("abc..", TimeGlobalUtil.subString("abcdef", 3, ".."));
        // The limit is not a plain character count for CJK text. The ten-character string cut at
        // 10 keeps three characters, and the three-character one cut at 2 keeps none.
        Assert.Equal("..", TimeGlobalUtil.subString("中文字", 2, ".."));
        Assert.Equal("急救训...", TimeGlobalUtil.subString("急救训练测试一二三四", 10, "..."));
        Assert.Equal("<b>", TimeGlobalUtil.DecodeHtml("&lt;b&gt;"));
        // An unparseable date gives 0. GetTime and ConvertDateTimeInt round-trip 1000000000
        // seconds.
        Assert.Equal(0, TimeGlobalUtil.GetTimeSeconds("not a date"));
        Assert.Equal(1000000000, TimeGlobalUtil.ConvertDateTimeInt(TimeGlobalUtil.GetTime("1000000000")));

        // Clearing preClickTime lets the first check pass. An immediate second check fails.
        TimeGlobalUtil.preClickTime = 0;
        Assert.True(TimeGlobalUtil.isNormalClick());
        Assert.False(TimeGlobalUtil.isNormalClick());
    }

    [Fact]
    public void StringHelpersRoundTripAndParse()
    {
        string escaped = StringCodeCovertHelper.Instance.UrlEncode_EscapeURL("中文 a&b", Encoding.UTF8);
        Assert.DoesNotContain(" ", escaped);
        Assert.Equal("中文 a&b", StringCodeCovertHelper.Instance.UrlDecode_UnEscapeURL(escaped, Encoding.UTF8));
        Assert.Equal("中文", StringCodeCovertHelper.Instance.Get_utf8NoBom("中文"));

        Assert.True(JsonHelp.instance.IsRegularJsonStr("{\"Success\":true,\"ErrorMsg\":\"\"}"));
        // The check is key-order sensitive: the same keys with ErrorMsg first are rejected.
        Assert.False(JsonHelp.instance.IsRegularJsonStr("{\"ErrorMsg\":\"\",\"Success\":true}"));

        string id = GUIDHelp.Instance.GetGUIDByRecursionFromExcludeStrList(new List<string> { "x" });
        // The result is 32 lowercase hex characters.
        Assert.Matches("^[0-9a-f]{32}$", id);

        Assert.True("(1.5,2,3)".StringToVector3() == new Vector3(1.5f, 2, 3));
        // MagnitudeToVector2 drops z, so (3,4) gives 5. MaxOfVector3 takes the largest component,
        // 2.
        Assert.Equal(5f, new Vector3(3, 4, 12).MagnitudeToVector2());
        Assert.Equal(2f, new Vector3(1, -5, 2).MaxOfVector3());
    }

    [Fact]
    public void LayerHelpSetsTheWholeHierarchyIncludingHiddenChildren()
    {
        GameObject root = new GameObject("root");
        GameObject hidden = new GameObject("hidden");
        hidden.transform.SetParent(root.transform);
        hidden.SetActive(false);

        // UI is built-in layer 5. An unknown name yields -1, which is still written. Inactive
        // children are reached too.
        LayerHelp.instance.SetLayer_recursion(root, "UI");
        Assert.Equal(5, hidden.layer);
        LayerHelp.instance.SetLayer_recursion(root, "no such layer");
        Assert.Equal(-1, hidden.layer);
        LayerHelp.instance.SetLayer_recursion(root, 8);
        Assert.Equal(8, root.layer);
        Assert.Equal(8, hidden.layer);
    }

    [Fact]
    public void LoggerFiltersByLevelAndFormatsTheCaller()
    {
        List<string> logs = new List<string>();
        Application.LogCallback capture = (text, stack, type) => logs.Add(type + " " + text);
        Application.logMessageReceived += capture;
        try
        {
            // At WARN, Log is dropped while Warning and Error pass. At NONE, Error is silenced
            // too. The finally block detaches the handler and restores DETAIL even if a call
            // throws.
            LogicEngineLogger.LOG_LEVEL = LogLevel.WARN;
            LogicEngineLogger.Log("dropped");
            LogicEngineLogger.Warning("kept", "Caller");
            LogicEngineLogger.Error("typed", new List<int>());
            LogicEngineLogger.LOG_LEVEL = LogLevel.NONE;
            LogicEngineLogger.Error("silenced");
        }
        finally
        {
            Application.logMessageReceived -= capture;
            LogicEngineLogger.LOG_LEVEL = LogLevel.DETAIL;
        }
        Assert.Equal(2, logs.Count);
        // A warning reads "[pszs] [WARN] [date time] Caller : kept" and ends in a newline. An
        // Error given a List includes that type's name.
        Assert.Matches(@"^Warning \[pszs\] \[WARN\] \[[0-9-]+ [0-9:]+\] Caller : kept\n$", logs[0]);
        Assert.Contains("[ERROR]", logs[1]);
        Assert.Contains("System.Collections.Generic.List`1", logs[1]);
        // A backslash path loses its folders and ".cs". "a/b" comes back unchanged.
        Assert.Equal("Foo", LogicEngineLogger.getClassScriptName("Assets\\Scripts\\Foo.cs"));
        Assert.Equal("a/b", LogicEngineLogger.getClassScriptName("a/b"));

        // 时间是24小时制：把本地时区设在此刻为下午两点左右的地方
        string zone = System.Environment.GetEnvironmentVariable("TZ");
        // For UTC hour 9, shift is 5 and TZ becomes Etc/GMT-5, which is UTC+5 since Etc signs are
        // inverted, so local time is 14. For UTC 20, shift -6 gives Etc/GMT+6. Allowing 15 covers
        // an hour rollover, and ClearCachedData makes .NET reread TZ.
        int shift = 14 - System.DateTime.UtcNow.Hour;
        System.Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (shift > 0 ? "-" : "+") + System.Math.Abs(shift));
        System.TimeZoneInfo.ClearCachedData();
        try
        {
            Assert.Matches(" 1[45]:", LogicEngineLogger.getCurDateTime);
        }
        finally
        {
            // Restores the saved TZ. If it was unset, passing null removes the variable again.
            System.Environment.SetEnvironmentVariable("TZ", zone);
            System.TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void PostEffectBaseMakesItsMaterialOnceFromAShader()
    {
        PostEffectBase effect = new GameObject("cam").AddComponent<PostEffectBase>();
        // Adding the effect also gives the object a Camera. With no shader, _Material is null.
        Assert.NotNull(effect.GetComponent<Camera>());
        Assert.Null(effect._Material);

        effect.shader = Shader.Find("Hidden/Blur");
        // Once a shader is set, the material is created with DontSave and cached, so a second read
        // returns the same instance.
        Material material = effect._Material;
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        Assert.Same(material, effect._Material);
    }
}

/*
 * Jobs 17 to 20: the debug tools, the settings store, the app wrapper, and the missions and
 * statistics panel.
 */
using System.Linq;
using System.Reflection;
using GameMain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTests
{
    public ToolTests()
    {
        // Each test starts from a reset engine loop so that deferred work from earlier tests
        // doesn't run inside it.
        EngineLoop.Reset();
    }

    [Fact]
    public void TheDebugWrapperLogsSlicesLongMessagesAndAsserts()
    {
        using (var log = new LogCapture())
        {
            Debug.Log("short");
            Debug.LogWarning("warn");
            Debug.Log(new string('x', 30000));
            Debug.Assert(true, "fine");
            Debug.Assert(false, "broken");
            Debug.WriteLine("{0}+{1}", 1, 2);

            // Seven entries from six calls: the true assert logs nothing, the 30000-character
            // message becomes three Log entries at indexes 2 to 4, and the failed assert is the
            // only Error.
            Assert.Equal(new[] { LogType.Log, LogType.Warning, LogType.Log, LogType.Log, LogType.Log, LogType.Error, LogType.Log },
                log.logs_.Select(l => l.Key));
            Assert.Equal("short", log.logs_[0].Value);
            Assert.StartsWith("<color=green>Sliced(2)</color>", log.logs_[4].Value);
            // The last slice, tagged Sliced(2), holds the 1328 characters left after the first
            // 28672.
            Assert.Equal(30000 - 28672, log.logs_[4].Value.Length - "<color=green>Sliced(2)</color>".Length);
            Assert.Equal("broken", log.logs_[5].Value);
            Assert.Equal("1+2", log.logs_[6].Value);
        }
    }

    [Fact]
    public void DebugAxisRayDrawsAlongItsAxisWithAConstantPixelWidth()
    {
        var cam = new GameObject("camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        var parent = new GameObject("parent");
        parent.transform.position = new Vector3(0, 0, 0);
        var axis = parent.CreateChild("axis");
        axis.transform.localPosition = new Vector3(5, 5, 5);
        // Init takes an axis name, a color, a length of 2 and a width of 3 pixels; the line runs 2
        // units along local up from the axis object.
        axis.AddComponent<DebugAxisRay>().Init("up", Color.red, 2f, 3f);
        EngineLoop.Step();

        var line = axis.GetComponent<LineRenderer>();
        Assert.Equal(Vector3.zero, line.GetPosition(0));
        Assert.Equal(new Vector3(0, 2, 0), line.GetPosition(1));
        // World height of one screen pixel at a depth of 10, the camera's distance from the
        // origin, with a 60-degree vertical field of view: 2 × 10 × tan 30° / Screen.height.
        float per_pixel = 2f * 10f * Mathf.Tan(30f * Mathf.Deg2Rad) / Screen.height;
        Assert.Equal(per_pixel * 3f, line.startWidth, 4);
        Assert.True(line.endWidth > line.startWidth);
        Assert.Equal("Mobile/Particles/Additive", line.material.shader.name);

        // With no active main camera the line's width drops to zero at both ends.
        cam.SetActive(false);
        EngineLoop.Step();
        Assert.Equal(0f, line.startWidth);
        Assert.Equal(0f, line.endWidth);
    }

    [Fact]
    public void ShaderLibraryFindsAKnownShaderAndWarnsOnEachMissingLookup()
    {
        var library = new ShaderLibrary();
        Assert.NotNull(library.Find("Mobile/Particles/Additive"));
        using (var log = new LogCapture())
        {
            // The miss isn't remembered: each failed lookup logs its own warning, so two lookups
            // give two.
            Assert.Null(library.Find("Missing"));
            Assert.Null(library.Find("Missing"));
            Assert.Equal(2, log.Count(LogType.Warning));
        }
    }

    [Fact]
    public void GameSettingSeesPlayerPrefsAndDeletesFromBoth()
    {
        PlayerPrefs.DeleteAll();
        var setting = new GameSetting();
        PlayerPrefs.SetString("name", "v");
        PlayerPrefs.SetString("other", "w");
        // HasKey sees keys written straight to PlayerPrefs after the setting object was made.
        Assert.True(setting.HasKey("name"));
        Assert.False(setting.HasKey("none"));

        setting.DeleteKey("name");
        Assert.False(PlayerPrefs.HasKey("name"));
        Assert.False(setting.HasKey("name"));
        // DeletePrefs also clears keys the setting object never wrote, such as "other".
        setting.DeletePrefs();
        Assert.False(PlayerPrefs.HasKey("other"));
        Assert.False(setting.HasKey("other"));
    }

    [Fact]
    public void AppWrapperSetsUpTimeFrameRateAndTheGuiScale()
    {
        Time.timeScale = 0.5f;
        // Init puts the time scale back to 1 from the 0.5 set above and applies the default frame
        // rate.
        AppWrapper.Init();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Const.DEFAULT_FPS, Application.targetFrameRate);

        Screen.SetResolution(1920, 1084, true);
        Matrix4x4 before = GUI.matrix;
        // SetupGUIMatrix returns the matrix that was in place before, so it can later be restored
        // with ResumeGUIMatrix.
        Matrix4x4 saved = AppWrapper.SetupGUIMatrix();
        Assert.Equal(before, saved);
        // At 1920 by 1084 the GUI scale is 2 on both axes; at half that size, 960 by 542, it is 1.
        Assert.Equal(2f, GUI.matrix.m00);
        Assert.Equal(2f, GUI.matrix.m11);
        Screen.SetResolution(960, 542, true);
        AppWrapper.SetupGUIMatrix();
        Assert.Equal(1f, GUI.matrix.m00);
        AppWrapper.ResumeGUIMatrix(saved);
        Assert.Equal(before, GUI.matrix);
        // The resolution is set to another size before the test ends, so the 960 by 542 set above
        // doesn't remain.
        Screen.SetResolution(1360, 768, true);

        Assert.Equal(Application.version, AppWrapper.GetBundleVersion());
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        AppWrapper.Quit();
        Application.quitting -= onQuit;
        // Quit is expected not to raise the quitting event.
        Assert.False(quit);
    }

    [Fact]
    public void MissionDataQueuesTheMissionsThatTheEventsReach()
    {
        var notify = new NotifyEvent();
        var missions = new MissionData();
        notify.AddNotify(missions);
        notify.AddNotify(new StatisticsData());

        // 99 two pairs reach no mission; the full house is the hundredth result and brings both
        // WIN100 and YAKU_FULLHOUSE.
        for (int i = 0; i < 99; ++i) notify.NotifyPokerYaku(YakuTableAccessor.E_YAKU.TWO_PAIR);
        Assert.False(missions.IsSuccessMission());
        notify.NotifyPokerYaku(YakuTableAccessor.E_YAKU.FULL_HOUSE);
        notify.NotifyGameEvent(NotifyEvent.E_EVENT.DUP_PLAY_START);
        // Five wins within one run give GOGO5, and 6000 coins pass the 5000 of COIN5000.
        for (int i = 0; i < 5; ++i) notify.NotifyGameEvent(NotifyEvent.E_EVENT.DUP_WIN);
        notify.NotifyGameEvent(NotifyEvent.E_EVENT.DUP_PLAY_END);
        notify.NotifyGetCoin(6000);

        var popped = new System.Collections.Generic.List<MissionTableAccessor.E_MISSION>();
        while (missions.IsSuccessMission()) popped.Add(missions.PopMission());
        Assert.Equal(new[]
        {
            MissionTableAccessor.E_MISSION.WIN100, MissionTableAccessor.E_MISSION.YAKU_FULLHOUSE,
            MissionTableAccessor.E_MISSION.GOGO5, MissionTableAccessor.E_MISSION.COIN5000,
        }, popped);

        notify.NotifyGameEvent(NotifyEvent.E_EVENT.DUP_PLAY_START);
        // A second run with four wins and 999 more coins reaches nothing new, and COIN5000 is not
        // queued again.
        for (int i = 0; i < 4; ++i) notify.NotifyGameEvent(NotifyEvent.E_EVENT.DUP_WIN);
        notify.NotifyGetCoin(999);
        Assert.False(missions.IsSuccessMission());
    }

    [Fact]
    public void TheStatisticsPanelWritesCountsRatesAndRewards()
    {
        var go = new GameObject("data");
        go.SetActive(false);
        var view = go.AddComponent<GMViewData>();
        Text[] texts = Enumerable.Range(0, 5).Select(i => go.CreateChild("t" + i).AddComponent<Text>()).ToArray();
        typeof(GMViewData).GetField("data_count_", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(view, texts);
        go.SetActive(true);
        // Before any value is set, counts show 0回, the rate field shows "---" and the reward shows
        // 0枚.
        Assert.Equal(new[] { "0回", "0回", "0回", "---", "0枚" }, texts.Select(t => t.text));

        view.SetCount(DataTableAccessor.E_DATA.PLAY_COUNT, 1234);
        view.SetRate(DataTableAccessor.E_DATA.GOGO_WIN_RATE, 12.345f, 3);
        view.SetReward(DataTableAccessor.E_DATA.MAX_REWARD, 5000);
        // Counts and rewards get thousands separators, and the rate 12.345 is shown as 12.35％.
        Assert.Equal(new[] { "1,234回", "0回", "0回", "12.35％", "5,000枚" }, texts.Select(t => t.text));
    }
}

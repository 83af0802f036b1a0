/*
 * Tests for boot, the loading screen, scene changes, the on-screen log and coin entry, driven
 * through the engine host. Each test, or each loop pass, starts from Game.Fresh with a named scene
 * and then advances time with Game.Frames. It then reads back the active scene, the ads shown, the
 * drawn labels and the save file. EngineHost.RegisterScene attaches a callback that runs when a
 * scene opens, so a test can build that scene's contents or record state at that moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using DAL;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
    static string Active { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// Reads one value from the JSON save file and parses it as a date, so a test can tell whether
    /// a timestamp was written again.
    /// </summary>
    static DateTime Saved(string key)
    {
        return DateTime.Parse((string)JsonMapper.ToObject(File.ReadAllText(Path.Combine(Game.SaveDir, "talkingfriend")))[key]);
    }

    // The only test in the suite that makes an InitController (its s_inited lets just the first one boot).
    [Fact]
    public void Boot_LoadsDataSavesGameStart_EscapeQuitsOnlyInRoomScenes()
    {
        Game.Fresh("Scene_PickFood");
        string file = Path.Combine(Game.SaveDir, "talkingfriend");
        // Every timestamp in the fresh save is rewritten to the year 2000, so a later check that
        // finds a recent time proves the value was saved again rather than left from setup.
        File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), @"\d{4}-\d\d-\d\d [\d:.]+", "2000-01-01 00:00:00.000"));
        // The save is reloaded so the data layer sees the rewritten times before the controller
        // boots.
        DALPetInfo.ReLoad();
        Game.Make<InitController>();
        Assert.True(DALEvent.TestData());
        // GameStartTime is within the last minute, so booting wrote it over the year-2000 value.
        Assert.True(Saved("GameStartTime") > DateTime.Now.AddMinutes(-1));

        // With Escape held in Scene_PickFood, two frames pass without a quit request, the ads
        // instance survives and LastGameQuitTime still reads 2000, so nothing was saved either.
        EngineHost.HeldKeys.Add(KeyCode.Escape);
        AdsControl ads = Game.Make<AdsControl>();
        Game.Frames(2);
        Assert.False(EngineHost.QuitRequested);
        Assert.Same(ads, AdsControl.instace);
        Assert.Equal(2000, Saved("LastGameQuitTime").Year);

        // In a room scene, one frame with Escape still held is enough to request a quit, clear the
        // ads instance and save a fresh LastGameQuitTime.
        EngineHost.OpenScene("LivingRoom_Scene");
        Game.Make<AdsControl>();
        Game.Frames(1);
        Assert.True(EngineHost.QuitRequested);
        Assert.Null(AdsControl.instace);
        Assert.True(Saved("LastGameQuitTime") > DateTime.Now.AddMinutes(-1));
    }

    [Fact]
    public void LoadingScreen_OpensSavedSceneOrLivingRoomAfterFullBar_ShowsOneInterstitial()
    {
        // The empty saved scene must fall back to LivingRoom_Scene, while a saved name is opened
        // as it is.
        foreach (string saved in new[] { "", "BedRoom_Scene" })
        {
            Game.Fresh("Loading_Scene");
            DALPetInfo.SetCurrentSence(saved);
            string expected = saved == "" ? "LivingRoom_Scene" : saved;
            UISlider bar = Game.Make<UISlider>();
            bar.value = 0;
            float barAtOpen = -1;
            // The callback copies the bar's value at the moment the target scene opens; -1 means
            // it never opened, and 1 proves the bar was full before the switch.
            EngineHost.RegisterScene(expected, () => barAtOpen = bar.value);
            Game.Make<LoadingGameScene>().mLoadingProgressBar = bar;

            // Halfway through, the loader is still on screen with the bar near 0.5, and the one
            // interstitial has already been shown.
            Game.Frames(50);
            Assert.Equal("Loading_Scene", Active);
            Assert.InRange(bar.value, 0.4f, 0.6f);
            Assert.Single(EngineHost.AdsShown, "admob:interstitial");
            Game.Frames(60);
            Assert.Equal(expected, Active);
            Assert.Equal(1f, barAtOpen);
            // After the scene opens, the ad list still holds one entry, so no second interstitial
            // was shown.
            Assert.Single(EngineHost.AdsShown);
        }
    }

    /// <summary>
    /// Runs one frame before handing the changer back, so it has been through a frame before the
    /// test clicks it.
    /// </summary>
    static SceneChangerBehaviourScript Changer(string hotspot)
    {
        SceneChangerBehaviourScript c = Game.Make<SceneChangerBehaviourScript>();
        c._HotSpotName = hotspot;
        Game.Frames(1);
        return c;
    }

    [Fact]
    public void SceneChange_ButtonsSwitchByHotspot_BackWalksHistoryOfFive_AdOnSeventhChange()
    {
        Game.Fresh("LivingRoom_Scene");
        string[] rooms = { "diningroom", "bedroom", "cleanroom", "cloakroom", "makeuproom", "pickfood" };
        // Each click loads the scene mapped from its hotspot within one frame and records the room
        // as the current page; six changes in a row show no ad.
        foreach (string room in rooms)
        {
            SceneChangerBehaviourScript c = Changer("hs_" + room);
            c.CurrentScenePage = room;
            c.ClickMethod();
            Game.Frames(1);
            Assert.Equal(SceneChangerBehaviourScript.GetSceneNameByHotSpotName("hs_" + room), Active);
            Assert.Equal(room, DALPetInfo.CurrentPage);
        }
        // The last room opened was pickfood, so clicking its own hotspot again is refused.
        Assert.False(Changer("hs_pickfood").Click());
        Assert.Empty(EngineHost.AdsShown);

        // This back press is the seventh change and shows the first interstitial, leaving the
        // count at 1 of a maximum of 3.
        Changer("x").BackClickMethod();
        Assert.Single(EngineHost.AdsShown);
        Assert.Equal(1, Commondata.interstitial_count);
        Assert.Equal(3, Commondata.interstitial_max_count);
        var back = new List<string>();
        // Each Back call queues the next step and returns true while history remains. The walk
        // visits five rooms and stops at DiningRoom_Scene, never reaching LivingRoom_Scene, so the
        // history held five scenes.
        do { Game.Frames(1); back.Add(Active); } while (SceneChangerBehaviourScript.Back());
        Assert.Equal(new[] { "MakeUpRoom_Scene", "CloakRoom_Scene", "CleanRoom_Scene", "BedRoom_Scene", "DiningRoom_Scene" }, back);
        Game.Frames(1);
        Assert.Equal("DiningRoom_Scene", Active);
    }

    [Fact]
    public void SceneChange_TapOnDoorWalksPetThenLoadsRoomAndRecordsIt_TapOnGui2DClicks()
    {
        Game.Fresh("LivingRoom_Scene");
        GirlMove girl = new GameObject("girl").AddComponent<GirlMove>();
        girl.gameObject.AddComponent<NavMeshAgent>();
        girl.gameObject.AddComponent<Rigidbody>();
        Animator pet = Game.Make<Animator>("pet");
        pet.gameObject.AddComponent<GLAniController>();
        Transform to = new GameObject("toBed").transform;
        to.position = new Vector3(3, 0, 0);
        girl._tobedroom_position = to;
        SceneChangerBehaviourScript door = Game.Make<SceneChangerBehaviourScript>("Door");
        door._SceneName = "BedRoom_Scene";
        // Tapping the door at screen point 100,100 is set to hit the door object.
        Game.Tappable(door.gameObject, "OPenScene", 100, 100);
        EngineHost.RegisterScene("BedRoom_Scene", () =>
        {
            Game.Make<SaveGameInfor>();
            SceneChangerBehaviourScript button = Game.Make<SceneChangerBehaviourScript>();
            button._HotSpotName = "hs_livingroom";
            Game.Tappable(button.gameObject, "GUI2D", 300, 100);
        });
        Game.Frames(1);

        // Ten frames after the tap the pet is still in the living room playing its walk state; by
        // forty frames the bedroom is open and saved as the current scene.
        EngineHost.Tap(100, 100);
        Game.Frames(10);
        Assert.Equal("LivingRoom_Scene", Active);
        Assert.True(pet.GetCurrentAnimatorStateInfo(0).IsName("f01_walk_00"));
        Game.Frames(30);
        Assert.Equal("BedRoom_Scene", Active);
        Assert.Equal("BedRoom_Scene", DALPetInfo.GetCurrentSence());

        // The bedroom callback placed a hotspot button at 300,100, and tapping it returns to the
        // living room within one frame.
        EngineHost.Tap(300, 100);
        Game.Frames(1);
        Assert.Equal("LivingRoom_Scene", Active);
    }

    // The only test in the suite that makes an OnScreenLogger (its singleton outlives the world).
    [Fact]
    public void OnScreenLog_KeepsLast20Lines_ErrorsEchoThroughGLConsole_StartStopToggle()
    {
        Game.Fresh("LivingRoom_Scene");
        OnScreenLogger logger = Game.Make<OnScreenLogger>();
        var heard = new List<string>();
        Application.logMessageReceived += (text, stack, type) => heard.Add(text);
        // Twenty-five lines are logged, and only the last twenty are kept: line5 through line24.
        for (int i = 0; i < 25; i++) Debug.Log("line" + i);
        Game.Frames(1);
        Assert.Equal(20, EngineHost.Labels.Count);
        Assert.EndsWith(": line5", EngineHost.Labels[0]);
        Assert.EndsWith(": line24", EngineHost.Labels[19]);

        // An error is drawn twice: once with a trailing newline, echoed back through the log, and
        // once as the plain text.
        Debug.LogError("boom");
        Game.Frames(1);
        Assert.EndsWith(": boom\n", EngineHost.Labels[18]);
        Assert.EndsWith(": boom", EngineHost.Labels[19]);

        // Once stopped, nothing is drawn, but the echoed error still reaches other log listeners.
        OnScreenLogger.StopLog();
        Debug.LogError("quiet");
        Game.Frames(1);
        Assert.Empty(EngineHost.Labels);
        Assert.Contains("quiet\n", heard);
        Assert.Equal(2, logger.loggedCount);

        // Only the line logged while toggled on is kept, so after StartLog the newest label is
        // "on".
        OnScreenLogger.ToggleLog();
        Debug.Log("on");
        OnScreenLogger.ToggleLog();
        Debug.Log("off");
        OnScreenLogger.StartLog();
        Game.Frames(1);
        Assert.EndsWith(": on", EngineHost.Labels[19]);
    }

    [Fact]
    public void AddCoins_AddsTypedAmountUpTo9999_InputClosesEitherWay()
    {
        Game.Fresh("LivingRoom_Scene");
        UIInput input = Game.Make<UIInput>();
        InputMoneyTest form = Game.Make<InputMoneyTest>();
        form.UIMoneyInput = input;
        // The cases run as pairs of typed text and expected coins. 9990 is added; 10 more would
        // pass 9999 and is refused; -5 is refused; 9 brings the total exactly to 9999. The input
        // closes every time.
        foreach (var (typed, coins) in new[] { ("9990", 9990), ("10", 9990), ("-5", 9990), ("9", 9999) })
        {
            input.gameObject.SetActive(true);
            input.value = typed;
            form.InputMoney();
            Assert.Equal(coins, DALPetExp.GetCoinCount());
            Assert.False(input.gameObject.activeSelf);
        }
        Game.Frames(1);
    }
}

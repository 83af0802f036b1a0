/*
 * Drives the pet-status features through the test engine host, with one xUnit fact per behaviour.
 * The status controller is covered for time spent closed, pause reminders and resume, and the HUD
 * for bars, experience, the coin count-up, tips, the sound toggle and screenshot sharing. The coin
 * earner is covered for paying on status rises, and the level-up flow for its two scenes. Each
 * test sets values through the data-access statics, creates components with Game.Make, advances a
 * counted number of frames, then asserts on components, stored data, the scheduled-notification
 * list or the shared-item list.
 */
using System;
using System.Linq;
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StatusTests
{
    /// <summary>
    /// xUnit builds a new instance for every fact, so Game.Fresh runs before each test and no
    /// stored status, experience, scene or notification carries over between tests.
    /// </summary>
    public StatusTests() { Game.Fresh(); }

    /// <summary>
    /// Creates a component on a new object named n, parented to p when one is given, so every test
    /// object comes through Game.Make.
    /// </summary>
    static T M<T>(string n = null, GameObject p = null) where T : Component { return Game.Make<T>(n, p); }

    /// <summary>
    /// Takes a fraction, while V reads the status back on the scale the assertions use: hunger set
    /// to 0.25 later reads 19 after falling.
    /// </summary>
    static void Set(string id, float v) { Game.Status(id).DebugSetNormalizedValue(v); }

    static float V(string id) { return Game.Status(id).GetValue(); }

    static void Pause(bool on)
    {
        // Sends OnApplicationPause with true or false to every object, so each listener sees the
        // same pause or resume. It then asserts that no handler threw, so a failing handler fails
        // the test here rather than at a later assertion.
        EngineHost.SendToAll("OnApplicationPause", on);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// Reads the newest scheduled notification, because a second pause adds another entry rather
    /// than replacing the first.
    /// </summary>
    static AN_NotificationProxy.Notification Reminder() { return AN_NotificationProxy.Scheduled.Last(); }

    // Job 4: StatusController.
    [Fact]
    public void StatusOverTime_ClosedTimeFalls_PauseRemindsNearestNeed_ResumeResetsPet()
    {
        DALPetInfo.SetPetName("Lily");
        DALPetInfo.LastGameQuitTime = DateTime.Now.AddMinutes(-100);
        Animator ani = M<GLAniController>("Pet").gameObject.AddComponent<Animator>();
        M<GLIptController>();
        M<StatusController>();
        // The closed-time fall is not applied in the first 14 frames; hunger still reads its
        // stored 80. It drops to 50 on the 15th.
        Game.Frames(14);
        Assert.Equal(80, V("S_hunger"), 1);
        Game.Frames(1);
        Assert.Equal(50, V("S_hunger"), 1);
        Assert.Equal(60, V("S_happy"), 1);
        Assert.Equal(70, V("S_sleep"), 1);
        Assert.Equal(70, V("S_clean"), 1);

        // Puts the pet in its sleep animation so the resume below can show it is switched back to
        // idle.
        ani.Play("f03_sleep_00");
        Pause(true);
        // minutes to alert: sleep 500, hunger 100, happy 200.
        var n = Assert.Single(AN_NotificationProxy.Scheduled);
        Assert.Equal("Lily", n.title);
        Assert.Equal("I am hungry!", n.message);
        // 100 minutes to the hunger alert is 6000 seconds, and the range allows for time passing
        // during the test.
        Assert.InRange(n.seconds, 5990, 6010);

        Pause(false);
        // Resuming clears the scheduled reminders.
        Assert.Empty(AN_NotificationProxy.Scheduled);
        Assert.True(ani.GetCurrentAnimatorStateInfo(0).IsName("f01_idle_00"));
        // Reloading the stored status still gives 50, so the fall computed at start was saved, not
        // only held in memory.
        DALPetStatus.ReLoad();
        Assert.Equal(50, V("S_hunger"), 1);
    }

    [Fact]
    public void StatusOverTime_ReminderNamesSleepWhenNearest_NotWhileAsleep_OrAnUpgradingItem()
    {
        // A quarter-full sleep bar makes sleep the nearest need, at 50 minutes or 3000 seconds.
        Set("S_sleep", 0.25f);
        M<StatusController>();
        Game.Frames(1);
        Pause(true);
        // minutes to alert: sleep 50, hunger 200, happy 300.
        Assert.Equal("I am sleepy!", Reminder().message);
        Assert.InRange(Reminder().seconds, 2990, 3010);

        // While the pet sleeps the sleep need is skipped, so the reminder falls back to hunger.
        // Pausing does not wake the pet.
        DALPetInfo.SetSleeping(true);
        Pause(true);
        Assert.Equal("I am hungry!", Reminder().message);
        Assert.True(DALPetInfo.IsSleeping());

        M<ItemUpgradeController>().ItemId = "I_dress_blue";
        Game.Frames(1);
        Pause(true);
        Assert.Equal("Blue Dress is upgraded", Reminder().message);
        // An upgrading item takes the place of the status reminder and fires after a fixed 900
        // seconds.
        Assert.Equal(900, Reminder().seconds);
    }

    [Fact]
    public void StatusOverTime_AsleepWhileClosed_SleepRisesWakesWhenFull_AlertRemindsAtTenMinutes()
    {
        // The pet is asleep and was closed for 20 minutes. Sleep starts at 90 and reaches 100,
        // which wakes the pet, while hunger still falls from 25 to 19.
        DALPetInfo.SetSleeping(true);
        Set("S_sleep", 0.9f);
        Set("S_hunger", 0.25f);
        DALPetInfo.LastGameQuitTime = DateTime.Now.AddMinutes(-20);
        M<StatusController>();
        Game.Frames(15);
        Assert.Equal(100, V("S_sleep"), 1);
        Assert.False(DALPetInfo.IsSleeping());
        Assert.Equal(19, V("S_hunger"), 1);
        Assert.Equal(76, V("S_happy"), 1);

        Pause(true);
        Assert.Equal("I am hungry!", Reminder().message);
        // Hunger below the alert level is reminded after 600 seconds instead of a time computed
        // from the fall rate.
        Assert.Equal(600, Reminder().seconds);
    }

    // Job 5: the status HUD.
    static UIProgressBar Bar(string n)
    {
        // Each bar gets a UISprite on its own object because the HUD reads and sets that sprite's
        // depth.
        UIProgressBar b = M<UIProgressBar>(n);
        b.gameObject.AddComponent<UISprite>();
        return b;
    }

    static UIStatusController Hud()
    {
        UIStatusController h = M<UIStatusController>("HUD");
        h.S_SelectedSceneButton = M<UISprite>();
        h.P_EntertainmentDegree = Bar("happy"); h.P_EntertainmentDegreeBg = M<UISprite>();
        h.P_EatingDegree = Bar("eat"); h.P_EatingDegreeBg = M<UISprite>();
        h.P_ShowerDegree = Bar("clean"); h.P_ShowerDegreeBg = M<UISprite>();
        h.P_SleepDegree = Bar("sleep"); h.P_SleepDegreeBg = M<UISprite>();
        h.p_BeaytyDegree = Bar("beauty"); h.p_BeaytyDegreeBg = M<UISprite>();
        h.L_CoinsCount = M<UILabel>();
        h.L_InformationCount = M<UILabel>();
        h.S_ExperienceDegree = M<UISprite>();
        h.L_Level = M<UILabel>();
        h.L_ExpAcc = M<UILabel>();
        h.S_AudioControlSprite = M<UISprite>();
        h._music = M<AudioSource>();
        TipBombBoxScirpt tips = M<TipBombBoxScirpt>("Tips");
        GameObject[] p = new GameObject[4];
        // The four tip panels start inactive so a test can tell which one the HUD turned on.
        for (int i = 0; i < 4; i++) { p[i] = new GameObject("Panel" + i); p[i].SetActive(false); }
        tips.PanelEat = p[0]; tips.PanelSleep = p[1]; tips.PanelClean = p[2]; tips.PanelBeau = p[3];
        return h;
    }

    [Fact]
    public void StatusHud_EachBarShowsItsStatus_LevelExperience_CoinsCountUp()
    {
        Set("S_happy", 0.6f);
        Set("S_hunger", 0.7f);
        Set("S_clean", 0.3f);
        Set("S_sleep", 0.5f);
        Set("S_beauty", 0.9f);
        DALPetExp.AddEXP(25);
        // 15 of the 30 points needed at level 1 is the 0.5 experience fill asserted below.
        DALPetExp.UpLevel(); // level 1 (needs 30), 15 exp
        UIStatusController h = Hud();
        ExperienceProgressShow exp = M<ExperienceProgressShow>();
        exp.ExpSlider = M<UISlider>();
        exp.ExpOverlay = M<UISprite>();
        // The overlay fill asserted below copies this slider value, 0.4.
        exp.ExpSlider.value = 0.4f;
        UILabel level = M<CurrentLevel>().gameObject.AddComponent<UILabel>();
        UILabel coins = M<NowCoinsCountUpdater>().gameObject.AddComponent<UILabel>();
        Game.Frames(1);

        Assert.Equal(0.6f, h.P_EntertainmentDegree.value, 3);
        Assert.Equal(0.7f, h.P_EatingDegree.value, 3);
        Assert.Equal(0.3f, h.P_ShowerDegree.value, 3);
        Assert.Equal(0.5f, h.P_SleepDegree.value, 3);
        Assert.Equal(0.9f, h.p_BeaytyDegree.value, 3);
        Assert.Equal(0.92f, h.p_BeaytyDegreeBg.fillAmount, 3);
        Assert.Equal("1", h.L_Level.text);
        Assert.Equal(0.5f, h.S_ExperienceDegree.fillAmount, 3);
        Assert.Equal(0.4f, exp.ExpOverlay.fillAmount, 3);
        Assert.Equal("1", level.text);
        Assert.Equal("0", coins.text);

        // The coin label counts up over frames instead of jumping: 20 after one frame, 49 after
        // two more, 100 once it has caught up.
        DALPetExp.AddCoin(100);
        Game.Frames(1);
        Assert.Equal("20", coins.text);
        Game.Frames(2);
        Assert.Equal("49", coins.text);
        Game.Frames(40);
        Assert.Equal("100", coins.text);
    }

    [Fact]
    public void StatusHud_AlertTipsHungerFirst_AlertBarsDrawnLower()
    {
        UIStatusController h = Hud();
        // Both hunger and sleep are low, but only the eat tip opens. When hunger recovers, the
        // sleep tip takes its place.
        Set("S_hunger", 0.1f);
        Set("S_sleep", 0.1f);
        Game.Frames(1);
        TipBombBoxScirpt t = TipBombBoxScirpt.instace;
        Assert.True(t.PanelEat.activeSelf);
        Assert.False(t.PanelSleep.activeSelf);
        // Alert bars are drawn at depth 3, below the depth 5 of bars that are not alerting.
        Assert.Equal(3, h.P_EatingDegree.GetComponent<UISprite>().depth);
        Assert.Equal(5, h.P_EntertainmentDegree.GetComponent<UISprite>().depth);

        Set("S_hunger", 0.8f);
        Game.Frames(1);
        Assert.False(t.PanelEat.activeSelf);
        Assert.True(t.PanelSleep.activeSelf);
    }

    [Fact]
    public void StatusHud_ListenToggle_ScreenshotSharedWithFade()
    {
        UIStatusController h = Hud();
        M<GirlMove>().gameObject.AddComponent<NavMeshAgent>();
        FadeIn fade = M<FadeIn>("SleepSceneModifier");
        fade.Cover = M<UISprite>("Cover");
        fade.Cover.gameObject.SetActive(false);
        // After one frame the sound sprite shows the listening-off state.
        Game.Frames(1);
        Assert.Equal("yinliang2", h.S_AudioControlSprite.spriteName);

        // Each click flips CanListen, swaps the sprite and mutes or restores the music at volume 0
        // or 1.
        h.AudioControlButtonClick();
        Assert.True(DALPetInfo.CanListen);
        Assert.Equal("yinliang", h.S_AudioControlSprite.spriteName);
        Assert.Equal(0f, h._music.volume);
        h.AudioControlButtonClick();
        Assert.False(DALPetInfo.CanListen);
        Assert.Equal("yinliang2", h.S_AudioControlSprite.spriteName);
        Assert.Equal(1f, h._music.volume);

        h.ShareScreenShot();
        // The screenshot is shared on the next frame, not within the call.
        Assert.Empty(UM_ShareUtility.Shared);
        Game.Frames(1);
        Assert.Equal(1280, Assert.Single(UM_ShareUtility.Shared).texture.width);
        var cover = GameObject.Find("Cover(Clone)").GetComponent<UISprite>();
        // The cloned cover fades out: about half alpha after 15 frames, and destroyed by frame 31.
        // Unity's overloaded equality makes the destroyed sprite compare equal to null.
        Game.Frames(15);
        Assert.InRange(cover.alpha, 0.4f, 0.6f);
        Game.Frames(16);
        Assert.True(cover == null);

        // A room with no SleepSceneModifier shares with no fade.
        UnityEngine.Object.Destroy(fade.gameObject);
        Game.Frames(1);
        h.ShareScreenShot();
        Game.Frames(1);
        // Without the fade object a second share still happens, giving two shared items.
        Assert.Equal(2, UM_ShareUtility.Shared.Count);
    }

    // Job 6: coins from status rises.
    static CoinsEarnerController Earner()
    {
        CoinsEarnerController c = M<CoinsEarnerController>();
        // One frame lets the earner take its baseline of the current status values before any
        // rise.
        Game.Frames(1);
        return c;
    }

    [Fact]
    public void CoinsFromRises_PaidOncePerSecondByTheRules_Extracted()
    {
        Earner();
        Game.Status("S_hunger").AddValue(12); // rules 5 -> 1 and 10 -> 2
        Game.Frames(1);
        // A rise is not paid within its first frame. It is paid after 32 frames.
        Assert.False(CoinsEarnerController.IsEarned());
        Game.Frames(31);
        Assert.True(CoinsEarnerController.IsEarned());
        Assert.Equal(3, CoinsEarnerController.CheckCoins(0));
        Assert.Equal(3, CoinsEarnerController.ExtractCoins());
        // ExtractCoins returns the pending coins and empties them, and AddCoins adds straight to
        // that pending amount.
        Assert.False(CoinsEarnerController.IsEarned());
        CoinsEarnerController.AddCoins(4);
        Assert.Equal(4, CoinsEarnerController.ExtractCoins());

        // The next room's controller takes its own baseline and pays for a rise there.
        EngineHost.RegisterScene("BedRoom_Scene", () => M<CoinsEarnerController>());
        SceneManager.LoadScene("BedRoom_Scene");
        // Two frames let the scene load and the new earner take its own baseline before the clean
        // rise.
        Game.Frames(2);
        Game.Status("S_clean").AddValue(12);
        Game.Frames(31);
        Assert.Equal(3, CoinsEarnerController.ExtractCoins());
    }

    [Fact]
    public void CoinsFromRises_SmallRisesAddUp_FallsMoveTheBaseline()
    {
        Earner();
        Game.Status("S_happy").AddValue(3);
        Game.Frames(31);
        // A rise of 3 matches no rule, so nothing is paid yet. The next 3 brings the total to 6,
        // which pays 1 under the 5 -> 1 rule.
        Assert.Equal(0, CoinsEarnerController.CheckCoins(0));
        Game.Status("S_happy").AddValue(3);
        Game.Frames(31);
        Assert.Equal(1, CoinsEarnerController.ExtractCoins());

        // A fall moves the baseline down, so the later rise is measured from the lower value.
        Game.Status("S_clean").SubValue(10);
        Game.Frames(31);
        Game.Status("S_clean").AddValue(5); // back to 75, a rise of 5 from 70
        Game.Frames(31);
        Assert.Equal(1, CoinsEarnerController.ExtractCoins());
    }

    // Job 10: level up.
    static LevelUpRewards_UIController s_rewards;

    /// <summary>
    /// Registers factories for the level-up and rewards scenes. The returned array is filled only
    /// when LevelUp_Scene is built, with the level-up root and the sound object.
    /// </summary>
    static GameObject[] RegisterLevelUpScenes()
    {
        GameObject[] built = new GameObject[2];
        EngineHost.RegisterScene("LevelUp_Scene", () =>
        {
            LevelUp_UIController ui = M<LevelUp_UIController>("LevelUp");
            ui.gameObject.AddComponent<UIPanel>();
            ui.gameObject.AddComponent<UICenterOnChild>();
            for (int i = 1; i <= 5; i++)
            {
                UIButton b = M<UIButton>("LevelupunlockItems - " + i, ui.gameObject);
                b.gameObject.AddComponent<UISprite>();
                // Item i sits at x = 100 * i, which gives the figure's expected x for the level it
                // walks to.
                b.transform.localPosition = new Vector3(100 * i, 0, 0);
                M<UISprite>("gift - Sprite", b.gameObject);
                M<UILabel>("Label", b.gameObject);
            }
            ui.min_label = M<UILabel>("min", ui.gameObject);
            ui._upgrade_spund = new GameObject("sound");
            ui._upgrade_spund.SetActive(false);
            TweenPosition tw = M<TweenPosition>("PersonMove", ui.gameObject);
            // The walk tween starts disabled and calls TweenMoveEnd on the controller when it
            // finishes.
            tw.enabled = false;
            tw.onFinished.Add(new EventDelegate(ui, "TweenMoveEnd"));
            ui.PersonMove = tw.gameObject;
            built[0] = ui.gameObject;
            built[1] = ui._upgrade_spund;
        });
        EngineHost.RegisterScene("Scene_LevelUpRewards", () =>
        {
            s_rewards = M<LevelUpRewards_UIController>("Rewards");
            s_rewards.L_Level = M<UILabel>("Level", s_rewards.gameObject);
            s_rewards.L_GiveCoins = M<UILabel>("Coins", s_rewards.gameObject);
            s_rewards.L_UnlockFoodStore = M<UILabel>("Store", s_rewards.gameObject);
            s_rewards.UnlockItem = new GameObject("Unlock");
        });
        return built;
    }

    static string Scene() { return SceneManager.GetActiveScene().name; }

    [Fact]
    public void LevelUp_OpensScene_FigureWalks_RewardsPayOnce_Share()
    {
        DALPetExp.AddEXP(12);
        // 12 exp reaches level 1 with 2 left over. Adding 30 more gives 32, enough for level 2.
        DALPetExp.UpLevel(); // level 1, 2 exp
        GameObject[] built = RegisterLevelUpScenes();
        M<UplevelController>();
        DALPetExp.AddEXP(30);
        // The level is not raised before frame 60. On that frame it rises and the level-up scene
        // opens.
        Game.Frames(59);
        Assert.Equal(1, DALPetExp.GetCurrentLevel());
        Game.Frames(1);
        Assert.Equal(2, DALPetExp.GetCurrentLevel());
        Assert.Equal("LevelUp_Scene", Scene());

        Game.Frames(45);
        Transform ui = built[0].transform;
        // After 45 frames the figure stands at item 2's x of 200, raised 0.2. The sound object is
        // on, item 2's gift sprite is hidden, and no coins have been paid yet.
        Assert.Equal(new Vector3(200, 0.2f, 0), ui.Find("PersonMove").localPosition);
        Assert.True(built[1].activeSelf);
        Assert.False(ui.Find("LevelupunlockItems - 2/gift - Sprite").gameObject.activeSelf);
        Assert.Equal("LevelUp_Scene", Scene());
        Assert.Equal(0, DALPetExp.GetCoinCount());

        Game.Frames(60);
        Assert.Equal("Scene_LevelUpRewards", Scene());
        Assert.Equal("2", s_rewards.L_Level.text);
        Assert.Equal("+100", s_rewards.L_GiveCoins.text);
        Assert.Equal(100, DALPetExp.GetCoinCount());

        // Reopening the rewards scene shows the same reward and does not pay the 100 coins again.
        EngineHost.OpenScene("Scene_LevelUpRewards");
        Game.Frames(1);
        Assert.Equal("+100", s_rewards.L_GiveCoins.text);
        Assert.Equal(100, DALPetExp.GetCoinCount());

        s_rewards.ButtonShare();
        Assert.Contains("play.google.com", Assert.Single(UM_ShareUtility.Shared).text);
    }

    [Fact]
    public void LevelUp_ToLevelOneFigureWalksUpFromItsItem()
    {
        GameObject[] built = RegisterLevelUpScenes();
        M<UplevelController>();
        DALPetExp.AddEXP(12);
        Game.Frames(60);
        Assert.Equal("LevelUp_Scene", Scene());
        Game.Frames(45);
        Transform ui = built[0].transform;
        // For level 1 the figure ends at item 1's x of 100, raised 0.2 from the item's y of 0.
        Assert.Equal(new Vector3(100, 0, 0), ui.Find("LevelupunlockItems - 1").localPosition);
        Assert.Equal(new Vector3(100, 0.2f, 0), ui.Find("PersonMove").localPosition);
    }

    [Fact]
    public void LevelUp_TopLevelStays()
    {
        DALPetExp.AddEXP(5000);
        // UpLevel is called until it returns null, which stops at level 5.
        while (DALPetExp.UpLevel() != null) { }
        Assert.Equal(5, DALPetExp.GetCurrentLevel());
        M<UplevelController>();
        Game.Frames(60);
        // At the top level the controller opens no scene and leaves NewLevelUp false.
        Assert.Equal("LivingRoom_Scene", Scene());
        Assert.False(UplevelController.NewLevelUp);
    }
}

/*
 * Two suites over the pet data layer. ConsoleTests types commands into the Test_DAL console and
 * reads its single output label. DataLayerTests calls the DAL classes directly and checks the
 * numbers they return and save. Both constructors call Game.Fresh, so statuses start at 80 and
 * coins, experience and purchases at zero. DataLayerTests also sets both debug factors to 1, which
 * the worked numbers below assume.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 16: the debug console Test_DAL, driven through its text field and "run" button.</summary>
public class ConsoleTests
{
    public ConsoleTests() { Game.Fresh(); }

    /// <summary>
    /// With no command, Run presses "run" on whatever the field already holds. It demands exactly
    /// one label after one frame and returns it.
    /// </summary>
    static string Run(string cmd = null)
    {
        if (cmd != null) EngineHost.TypeText(cmd);
        EngineHost.PressButton("run");
        Game.Frames(1);
        return Assert.Single(EngineHost.Labels);
    }

    [Fact]
    public void Console_CommandsAnswerFromTheDataLayer()
    {
        new GameObject("Test_DAL").AddComponent<Test_DAL>();
        bool built = false;
        EngineHost.RegisterScene("BedRoom_Scene", () => built = true);

        Assert.Contains("coin:0|0", Run()); // the field starts with "M"
        Assert.Contains("M ex Pet ListItem BuyItem EatItem ActiveItem DASM USED LoadLevel", Run("help"));
        // The answer ends with the item's fields and its bought count, 2 after this purchase.
        Assert.EndsWith("I_apple T_food_fruit False False False 2", Run("BuyItem I_apple 2"));
        // Eating uses one of the two apples and lifts hunger from the starting 80 to 100.
        string eat = Run("EatItem I_apple");
        Assert.StartsWith("E_EatItem:I_apple", eat);
        Assert.Equal(1, DALPetItem.GetObjById("I_apple").GetBoughtCount());
        Assert.Equal(100, Game.Status("S_hunger").GetValue());
        Assert.Contains("S_hunger S_hunger_name 100", eat);
        Assert.Contains("Lily", Run("Pet Lily"));
        Assert.Equal("Lily", DALPetInfo.GetPetName());
        float exp = DALPetExp.GetEXPofLevel();
        // With the accelerator at 10, adding 5 raises experience by 5 × 1.1 = 5.5.
        string ex = Run("ex 5");
        Assert.Equal(DALPetExp.GetString(), ex);
        Assert.Equal(exp + 5 * 1.1f, DALPetExp.GetEXPofLevel(), 3); // 2 apples: accelerator 10
        Assert.StartsWith("E_ActiveItem:I_dress_red", Run("ActiveItem I_dress_red"));
        Assert.True(DALPetItem.GetObjById("I_dress_red").IsActive());
        // DASM 0.5 leaves every status at 50, whatever it held before; hunger was 100.
        Run("DASM 0.5");
        Assert.All(DALPetStatus.AllList(), s => Assert.Equal(50, s.GetValue()));
        // Arguments come in pairs of status id and amount: happy goes 50 + 10 = 60 and clean goes
        // 50 - 5 = 45.
        Run("USED S_happy 10 S_clean -5");
        Assert.Equal(60, Game.Status("S_happy").GetValue());
        Assert.Equal(45, Game.Status("S_clean").GetValue());

        // The load runs within the same frame: the registered callback fires and the active scene
        // changes.
        Assert.Equal("loading scene 'BedRoom_Scene'", Run("LoadLevel BedRoom_Scene"));
        Assert.True(built);
        Assert.Equal("BedRoom_Scene", SceneManager.GetActiveScene().name);
        Assert.Contains("I_apple", Run("ListItem T_food_fruit")); // the console survived the load
    }

    [Fact]
    public void Console_ErrorAnswers()
    {
        new GameObject("Test_DAL").AddComponent<Test_DAL>();
        // Command names are case sensitive, so "pet" is not "Pet"; every error answer starts with
        // "!".
        Assert.Equal("!not found cmd 'pet'", Run("pet"));
        Assert.Equal("!not found item 'I_nope'", Run("BuyItem I_nope"));
        Assert.Equal("!not a number 'two'", Run("BuyItem I_apple two"));
        Assert.Equal("!not a number 'x'", Run("ex x"));
        Assert.Equal("!not found item type 'T_nope'", Run("ListItem T_nope"));
        Assert.Equal("!not found status 'S_nope'", Run("USED S_nope 5"));
        Assert.Equal("!none bought of 'I_apple'", Run("EatItem I_apple"));
        Assert.Equal("!no scene given", Run("LoadLevel"));
        // None of the failed commands touched the data: no apple bought, no experience, and every
        // status still at the starting 80.
        Assert.Equal(0, DALPetItem.GetObjById("I_apple").GetBoughtCount());
        Assert.Equal(0, DALPetExp.GetEXPofLevel());
        Assert.All(DALPetStatus.AllList(), s => Assert.Equal(80, s.GetValue()));
    }
}

/// <summary>Job 20: the data layer's public calls and the rules their comments state.</summary>
public class DataLayerTests
{
    public DataLayerTests()
    {
        Game.Fresh();
        DALPetInfo.DebugGameExpFactor = DALPetInfo.DebugGameTimeFactor = 1;
    }

    static DALPetItem Item(string id) { return DALPetItem.GetObjById(id); }
    static float Exp() { return DALPetExp.GetEXPofLevel(); }

    [Fact]
    public void Data_EachClassKeepsItsChangesAcrossReLoad()
    {
        DALPetInfo.SetCurrentSence("BedRoom_Scene");
        DALPetInfo.SetSleeping(true);
        DALPetInfo.SetPetName("Lily");
        DALPetExp.AddCoin(30);
        DALPetExp.AddDiamond(2);
        DALPetExp.AddEXP(12);
        DALPetExp.UpLevel();
        DALPetExp.AddEXP(100);
        DALPetExp.UpGrade();
        DALPetStatus.UpdateStatusByEffectDict(new Dictionary<string, double> { { "S_hunger", -30 } });
        Item("I_apple").Buy();
        Item("I_dress_red").Active();
        Item("I_banana").Unlock();

        float exp = Exp(), gradeExp = DALPetExp.GetEXPofGrade();
        // Each class reloads from its saved data, so every value below must have been written when
        // it changed.
        DALPetInfo.ReLoad(); DALPetExp.ReLoad(); DALPetStatus.ReLoad(); DALPetItem.ReLoad();

        Assert.Equal("Lily", DALPetInfo.GetPetName());
        Assert.Equal("BedRoom_Scene", DALPetInfo.GetCurrentSence());
        Assert.True(DALPetInfo.IsSleeping());
        Assert.Equal(30, DALPetExp.GetCoinCount());
        Assert.Equal(30, DALPetExp.GetTotalCoin());
        Assert.Equal(2, DALPetExp.GetTotalDiamond());
        // AddEXP(12) covered the 10 needed for level 1. The further 100 paid the 100 needed for
        // G_2. The one apple bought set the accelerator to 5. Hunger fell from 80 to 50.
        Assert.Equal(1, DALPetExp.GetCurrentLevel());
        Assert.Equal(exp, Exp());
        Assert.Equal(gradeExp, DALPetExp.GetEXPofGrade());
        Assert.Equal("G_2", DALPetExp.GetCurrentGradeID());
        Assert.Equal(5, DALPetExp.GetEXPAccelerator());
        Assert.Equal(50, Game.Status("S_hunger").GetValue());
        Assert.Equal(1, Item("I_apple").GetBoughtCount());
        Assert.True(Item("I_dress_red").IsActive());
        Assert.True(Item("I_banana").IsUnlock() && Item("I_banana").IsNewUnlock());
        Assert.False(Item("I_cake").IsUnlock());

        // With no save file this is the first play; with one it is not.
        Assert.False(DALPetInfo.IsFirstTimePlay());
        // Deleting the main save file and reloading makes the next session count as the first
        // play.
        File.Delete(Path.Combine(Game.SaveDir, "talkingfriend"));
        DALPetInfo.ReLoad();
        Assert.True(DALPetInfo.IsFirstTimePlay());
    }

    [Fact]
    public void Data_StatusClampsAndRiseGivesExp()
    {
        DALPetStatus hunger = Game.Status("S_hunger"), sleep = Game.Status("S_sleep");
        // Hunger starts at 80, so adding 30 clamps at 100 and returns the real rise of 20. At the
        // top a further add returns 0, and a negative add also returns 0.
        Assert.Equal(20, hunger.AddValue(30));
        Assert.Equal(100, hunger.GetValue());
        Assert.Equal(0, hunger.AddValue(5));
        Assert.Equal(0, hunger.AddValue(-5));
        Assert.Equal(20, Exp()); // ratio 1 on the real rise only
        // Sleep rises 80 to 90, and its ratio of 0.5 turns that rise into 5 experience, taking the
        // total from 20 to 25.
        Assert.Equal(10, sleep.AddValue(10));
        Assert.Equal(25, Exp()); // S_sleep's ratio 0.5
        Assert.Equal(0, hunger.SubValue(0));
        // SubValue returns the real change as a negative number: from 100, taking 150 stops at 0
        // and returns -100. Falls give no experience.
        Assert.Equal(-100, hunger.SubValue(150));
        Assert.Equal(0, hunger.GetValue());
        Assert.Equal(0, hunger.SubValue(1));
        Assert.Equal(25, Exp());

        // Out-of-range saved values are clamped on load, 150 to 100 and -5 to 0. Statuses missing
        // from the file start at 80.
        File.WriteAllText(Path.Combine(Game.SaveDir, "ps"), "{\"S_happy\":150.0,\"S_clean\":-5.0}");
        DALPetStatus.ReLoad();
        Assert.Equal(100, Game.Status("S_happy").GetValue());
        Assert.Equal(0, Game.Status("S_clean").GetValue());
        Assert.Equal(80, Game.Status("S_hunger").GetValue());
    }

    [Fact]
    public void Data_StatusByMinutesAndByEffects()
    {
        // Over 5 minutes with true, sleep rises 80 to 90 while the others fall: happy to 79,
        // hunger to 78.5, clean to 79.5.
        DALPetStatus.UpdateStatusByMinutes(5, true);
        Assert.Equal(90, Game.Status("S_sleep").GetValue(), 3);
        Assert.Equal(79, Game.Status("S_happy").GetValue(), 3);
        Assert.Equal(78.5f, Game.Status("S_hunger").GetValue(), 3);
        Assert.Equal(79.5f, Game.Status("S_clean").GetValue(), 3);
        // Without the flag, sleep falls instead, 90 to 89.5 over 5 minutes.
        DALPetStatus.UpdateStatusByMinutes(5);
        Assert.Equal(89.5f, Game.Status("S_sleep").GetValue(), 3);

        // The unknown S_nope is skipped. After a second 5-minute fall to 77, hunger reaches 77 +
        // 10 = 87, and clean reaches 79 - 9.5 = 69.5. The reload shows the results were saved.
        DALPetStatus.UpdateStatusByEffectDict(new Dictionary<string, double> { { "S_nope", 50 }, { "S_hunger", 10 }, { "S_clean", -9.5 } });
        DALPetStatus.ReLoad();
        Assert.Equal(87, Game.Status("S_hunger").GetValue(), 3);
        Assert.Equal(69.5f, Game.Status("S_clean").GetValue(), 3);
        Assert.Equal(89.5f, Game.Status("S_sleep").GetValue(), 3);
    }

    [Fact]
    public void Data_LevelAndGradeUpAndDown()
    {
        Assert.Null(DALPetExp.UpLevel());
        // Level 1 costs 10 (45 to 35) and level 2 costs 30 (35 to 5); level 3 needs 60.
        DALPetExp.AddEXP(45);
        Assert.Equal("E_UpLevel:1", DALPetExp.UpLevel().EventStr);
        Assert.Equal(1, DALPetExp.GetCurrentLevel()); // one level per call
        Assert.Equal(35, Exp());
        DALPetExp.UpLevel();
        Assert.Equal(5, Exp());
        Assert.Null(DALPetExp.UpLevel()); // short of 60
        Assert.Equal(2, DALPetExp.GetCurrentLevel());
        // Total experience reaches 1005; ending at level 5 with 695 means levels 3 to 5 cost 310
        // together.
        DALPetExp.AddEXP(1000);
        while (DALPetExp.UpLevel() != null) { }
        Assert.Equal(5, DALPetExp.GetCurrentLevel());
        Assert.False(DALPetExp.HasNextLevel());
        Assert.Equal(695, Exp());

        // grade pool got the same 1045
        Assert.Equal("E_UpGrade:G_2", DALPetExp.UpGrade().EventStr);
        // From the grade pool of 1045, G_2 costs 100, leaving 945.
        Assert.Equal(945, DALPetExp.GetEXPofGrade());
        Assert.True(DALPetExp.DownGrade());
        Assert.Equal("G_1", DALPetExp.GetCurrentGradeID());
        Assert.Equal(315, DALPetExp.GetEXPofGrade(), 3); // 945 * 100 / 300
        // G_1 is the lowest grade, so a further DownGrade is refused.
        Assert.False(DALPetExp.DownGrade());
        // The pool goes 315 + 1000 = 1315; G_2 costs 100 and G_3 costs 300.
        DALPetExp.AddEXP(1000);
        DALPetExp.UpGrade(); DALPetExp.UpGrade();
        Assert.Equal("G_3", DALPetExp.GetCurrentGradeID());
        Assert.Equal("pet/girl_3", DALPetExp.GetPetResourceId());
        Assert.True(DALPetExp.IsGradeUp());
        Assert.Null(DALPetExp.UpGrade()); // at the top
        DALPetExp.ReLoad();
        Assert.True(DALPetExp.DownGrade()); // the index is rebuilt from the saved id
        Assert.Equal("G_2", DALPetExp.GetCurrentGradeID());
        Assert.Equal(300, DALPetExp.GetEXPForUpgrade());
    }

    [Fact]
    public void Data_CoinAndDiamondGuardsAndTotals()
    {
        // SubCoin returns the amount removed, or 0 when the amount is zero, negative or more than
        // is held; the balance is unchanged in those cases.
        Assert.Equal(0, DALPetExp.SubCoin(1));
        Assert.Equal(30, DALPetExp.AddCoin(30));
        Assert.Equal(0, DALPetExp.SubCoin(0));
        Assert.Equal(0, DALPetExp.SubCoin(-5));
        Assert.Equal(0, DALPetExp.SubCoin(31));
        Assert.Equal(30, DALPetExp.GetCoinCount());
        Assert.Equal(30, DALPetExp.SubCoin(30));
        Assert.Equal(7, DALPetExp.AddCoin(7));
        Assert.Equal(7, DALPetExp.GetCoinCount());
        // The total counts every coin ever added, 30 + 7, and spending does not lower it.
        Assert.Equal(37, DALPetExp.GetTotalCoin()); // the amount, not a fixed 520

        // Diamonds follow the same guards: adding 0 or less gives 0, and taking 4 of 3 is refused.
        Assert.Equal(0, DALPetExp.AddDiamond(0));
        Assert.Equal(0, DALPetExp.AddDiamond(-1));
        Assert.Equal(3, DALPetExp.AddDiamond(3));
        Assert.Equal(0, DALPetExp.SubDiamond(4));
        Assert.Equal(2, DALPetExp.SubDiamond(2));
        Assert.Equal(1, DALPetExp.GetDiamondCount());
        Assert.Equal(3, DALPetExp.GetTotalDiamond());
    }

    [Fact]
    public void Data_AcceleratorWrapsAndScalesExp()
    {
        // The accelerator wraps past 100: 90 + 30 = 120 becomes 20, and the call returns the net
        // change, 20 - 90 = -70.
        Assert.Equal(90, DALPetExp.AddExpAccelerator(90));
        Assert.Equal(-70, DALPetExp.AddExpAccelerator(30));
        Assert.Equal(20, DALPetExp.GetEXPAccelerator());
        Assert.Equal(0, DALPetExp.AddExpAccelerator(0));
        // With an accelerator of 20, adding 10 gives 10 × 1.2 = 12.
        DALPetExp.AddEXP(10);
        Assert.Equal(12, Exp(), 3);
        Item("I_apple").Buy(); // 5 points
        Assert.Equal(25, DALPetExp.GetEXPAccelerator());
        // The negative add leaves experience alone, so only the second call counts: 12 + 10 × 1.25
        // = 24.5.
        DALPetExp.AddEXP(-10);
        DALPetExp.AddEXP(10);
        Assert.Equal(24.5f, Exp(), 3);
    }

    [Fact]
    public void Data_OneActiveItemPerType()
    {
        DALPetItem red = Item("I_dress_red"), blue = Item("I_dress_blue"), apple = Item("I_apple");
        // Activating red raises happy from 80 to 85.
        Assert.Equal("E_ActiveItem:I_dress_red", red.Active().EventStr);
        Assert.Equal(85, Game.Status("S_happy").GetValue());
        // Blue replaces red in the same type and adds its own effects: happy reaches 90 and beauty
        // 85.
        Assert.Equal("E_ActiveItem:I_dress_blue", blue.Active().EventStr);
        Assert.False(red.IsActive());
        Assert.True(blue.IsActive());
        Assert.Equal(90, Game.Status("S_happy").GetValue());
        Assert.Equal(85, Game.Status("S_beauty").GetValue());
        // Activating the item already active returns null and applies no effect again.
        Assert.Null(blue.Active());
        Assert.Equal(90, Game.Status("S_happy").GetValue());
        apple.Active();
        Assert.True(apple.IsActive() && blue.IsActive()); // other types untouched
        red.Active();
        // The reload shows only the last activation per type was saved: red, not blue.
        DALPetItem.ReLoad();
        Assert.False(Item("I_dress_blue").IsActive());
        Assert.True(Item("I_dress_red").IsActive());
    }

    [Fact]
    public void Data_BuyEatAndUnlock()
    {
        DALPetItem apple = Item("I_apple"), cake = Item("I_cake"), banana = Item("I_banana");
        // Eating with nothing bought returns null and leaves the count at 0.
        Assert.Null(apple.Eat());
        Assert.Equal(0, apple.GetBoughtCount());
        Assert.Null(apple.Buy()); // no E_BuyItem:I_apple row
        apple.Buy();
        Assert.Equal(2, apple.GetBoughtCount());
        Assert.Equal("E_EatItem:I_apple", apple.Eat().EventStr);
        Assert.Equal(80, Game.Status("S_hunger").GetValue()); // the caller applies the eat effect
        // The second eat uses the last apple, so the item is no longer bought and a third eat
        // fails.
        apple.Eat();
        Assert.False(apple.IsBought());
        Assert.Null(apple.Eat());
        Assert.Equal(0, apple.GetBoughtCount());
        // Cake has a buy event, and its effect lifts happy from 80 to 85.
        Assert.Equal("E_BuyItem:I_cake", cake.Buy().EventStr);
        Assert.Equal(85, Game.Status("S_happy").GetValue()); // the buy effect applies

        // Unlock and SetNewUnlockFalse each return true only when they change something, so the
        // second call of each returns false. Clearing the new mark keeps the item unlocked.
        Assert.True(banana.Unlock());
        Assert.True(banana.IsUnlock() && banana.IsNewUnlock());
        Assert.False(banana.Unlock());
        Assert.True(banana.SetNewUnlockFalse());
        Assert.False(banana.SetNewUnlockFalse());
        Assert.True(banana.IsUnlock());
        Assert.False(banana.IsNewUnlock());
    }

    [Fact]
    public void Data_ItemLinksAndFindNextIndex()
    {
        // The two dresses are linked: blue lists red below it and red lists blue above it; neither
        // has a link on its other side.
        Assert.Equal(new[] { Item("I_dress_red") }, Item("I_dress_blue").GetLowerItemList());
        Assert.Equal(new[] { Item("I_dress_blue") }, Item("I_dress_red").GetUpperItemList());
        Assert.Empty(Item("I_dress_red").GetLowerItemList());
        Assert.Empty(Item("I_dress_blue").GetUpperItemList());

        // With no flags set, steps wrap around the five items. From 4 forward is 0, from 0 back
        // one is 4, 3 + 3 wraps to 1, and a step of 0 stays at the start.
        List<DALPetItem> l = Enumerable.Range(0, 5).Select(i => new DALPetItem { ItemId = "i" + i }).ToList();
        Assert.Equal(0, DALPetItem.FindNextIndex(l));
        Assert.Equal(0, DALPetItem.FindNextIndex(l, 4));
        Assert.Equal(4, DALPetItem.FindNextIndex(l, 0, -1));
        Assert.Equal(1, DALPetItem.FindNextIndex(l, 3, 3));
        Assert.Equal(2, DALPetItem.FindNextIndex(l, 2, 0));
        // Flagged items are passed over: from 0 the next is 2, past flagged 1. With true, flagged
        // items count, giving 1. From 3 the next is 0, past flagged 4.
        l[1].Flag = 1; l[4].Flag = 3;
        Assert.Equal(2, DALPetItem.FindNextIndex(l, 0));
        Assert.Equal(1, DALPetItem.FindNextIndex(l, 0, 1, true));
        // Going back two from 0, the expected 2 means flagged 4 is passed over and 3 and 2 are
        // counted.
        Assert.Equal(2, DALPetItem.FindNextIndex(l, 0, -2));
        Assert.Equal(0, DALPetItem.FindNextIndex(l, 3));
        // With every item flagged, the search returns the start index.
        l.ForEach(i => i.Flag = 1);
        Assert.Equal(2, DALPetItem.FindNextIndex(l, 2));
    }

    [Fact]
    public void Data_TypeTreeCountsAndEventData()
    {
        Assert.True(DALEvent.TestData());
        Assert.Equal(new[] { "T_food", "T_clothes" }, DALItemType.RootList().Select(t => t.ItemTypeId));
        DALItemType food = DALItemType.GetObjById("T_food");
        Assert.Equal(new[] { "T_food_fruit", "T_food_cake" }, food.GetChildrenList().Select(t => t.ItemTypeId));
        Assert.Same(food, DALItemType.GetObjById("T_food_cake").GetParent());
        Assert.Equal(new[] { "I_apple", "I_banana" }, DALItemType.GetObjById("T_food_fruit").GetItemList().Select(i => i.ItemId));

        Item("I_apple").Buy(); Item("I_apple").Buy(); Item("I_cake").Buy(); Item("I_dress_red").Buy();
        List<DALPetItem> bought = new List<DALPetItem>();
        // Food itself holds no items, so without the extra argument it finds none. With 1 its
        // child types are searched: two apples plus one cake make 3, each item listed once, and
        // the dress, outside food, is left out.
        Assert.Equal(0, food.FillBoughtItemList(bought));
        Assert.Empty(bought);
        Assert.Equal(3, food.FillBoughtItemList(bought, 1));
        Assert.Equal(new[] { "I_apple", "I_cake" }, bought.Select(i => i.ItemId));

        // Banana and cake are new unlocks under food, while the blue dress is under clothes.
        // Clearing cake's mark leaves a count of 1.
        Item("I_banana").Unlock(); Item("I_cake").Unlock(); Item("I_dress_blue").Unlock();
        Assert.Equal(0, food.CalculateNewUnlockItemCount());
        Assert.Equal(2, food.CalculateNewUnlockItemCount(1));
        Item("I_cake").SetNewUnlockFalse();
        Assert.Equal(1, food.CalculateNewUnlockItemCount(1));
    }
}

/*
 * Tests the food store, buying food, feeding in the dining room, the room's tappable objects and
 * the settings and pet-info panels. Each test calls Game.Fresh with its own scene. It then builds
 * the object tree that the controller expects, using Obj for the named child paths, and checks
 * labels, sprite names, active flags and DAL counts. The food-store test registers a builder for
 * Scene_PickFood with EngineHost. That scene's objects exist only after the store's click loads
 * it, so they are captured in locals from inside the callback.
 */
using System.Collections.Generic;
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The food store, buying food, the dining room, the room's tap objects and the settings panel.</summary>
public class ShopAndRoomTests
{
    /// <summary>A plain object; a path makes the chain of children, and the last one is returned.</summary>
    static GameObject Obj(string path, GameObject parent = null)
    {
        // Each path segment reuses a child of that name if the current parent has one, and
        // otherwise makes it. Repeated calls with the same parent extend one chain, as with
        // "Locked" and "Locked/…/Label". With no parent, the first segment is always a new
        // top-level object. Make<Transform> never adds a component, because every object already
        // has a Transform.
        foreach (string n in path.Split('/'))
        {
            Transform t = parent == null ? null : parent.transform.Find(n);
            parent = t != null ? t.gameObject : Game.Make<Transform>(n, parent).gameObject;
        }
        return parent;
    }

    /// <summary>
    /// Reads the UILabel at a child path. A missing path makes Find return null, and the test fails
    /// with an exception.
    /// </summary>
    static string Text(GameObject go, string path) { return go.transform.Find(path).GetComponent<UILabel>().text; }

    [Fact]
    public void FoodStore_CategoryOpensPickFoodOnItsPage_LockedBelowItsLevel()
    {
        // The buttons are named by category id, each with a child "Sprite" whose name starts as
        // "food". After one frame, fruit stays "food" while cake shows the lock sprite, as the
        // save starts at level 0.
        Game.Fresh("Scene_FoodStore");
        var pages = new Dictionary<string, GameObject>();
        UIPanel view = null;
        GameObject bg = null;
        PickFood_PageSlider slider = null;
        // Runs when Scene_PickFood loads. It builds a 720-wide scroll view with one page per
        // category: fruit at index 0, cake at index 1. Each page holds a Locked overlay whose
        // label text is checked later.
        EngineHost.RegisterScene("Scene_PickFood", () =>
        {
            view = Game.Make<UIPanel>("Scroll View");
            view.width = 720;
            view.height = 1280;
            GameObject grid = Game.Make<UIWrapContent>("Grid", view.gameObject).gameObject;
            grid.AddComponent<UICenterOnChild>();
            int i = 0;
            foreach (string id in new[] { "T_food_fruit", "T_food_cake" })
            {
                GameObject page = Game.Make<UICenterOnClick>(id, grid).gameObject;
                Game.Make<UI2DSprite>("UISlicedSprite_Background", page);
                Obj("Locked", page).AddComponent<UI2DSprite>();
                Obj("Locked/1-Sprite-greenBG/2-Sprite-transparentBG/Label", page).AddComponent<UILabel>();
                page.AddComponent<LockFoodUI>().index = i++;
                pages[id] = page;
            }
            bg = Obj("Background");
            Game.Make<PickFood_CenterOnStart>()._sprite_bg = bg;
            slider = Game.Make<PickFood_PageSlider>();
            slider._target = pages["T_food_fruit"].transform;
        });
        var buttons = new Dictionary<string, UISprite>();
        foreach (string id in new[] { "T_food_fruit", "T_food_cake" })
        {
            buttons[id] = Game.Make<UISprite>("Sprite", Game.Make<UIEventListener>(id).gameObject);
            buttons[id].spriteName = "food";
        }
        Game.Make<FoodStore_UIController>();
        Game.Frames(1);
        Assert.Equal("food", buttons["T_food_fruit"].spriteName);
        Assert.Equal("Lock-Upgradeawards", buttons["T_food_cake"].spriteName);

        // SendMessage calls the button's OnClick the same way a UI click would. The next frame has
        // Scene_PickFood active.
        buttons["T_food_cake"].transform.parent.gameObject.SendMessage("OnClick");
        Game.Frames(1);
        Assert.Equal("Scene_PickFood", SceneManager.GetActiveScene().name);
        EngineHost.Run(0.3f);
        Assert.Empty(EngineHost.Exceptions);
        // The pick-food scene reads the category from DALPetInfo.CurrentPage: its page is centred.
        Assert.Equal(0f, pages["T_food_cake"].transform.position.x, 1);
        // The cake page is index 1. With 720-wide pages the scroll view is moved one width over
        // (−720) so that the page sits at x = 0. The background is hidden once centred.
        Assert.Equal(-720f, view.transform.localPosition.x, 1);
        Assert.False(bg.activeSelf);
        GameObject cakeLock = pages["T_food_cake"].transform.Find("Locked").gameObject;
        Assert.True(cakeLock.activeSelf);
        Assert.Equal("Unlock at level 3", Text(cakeLock, "1-Sprite-greenBG/2-Sprite-transparentBG/Label"));
        Assert.False(pages["T_food_fruit"].transform.Find("Locked").gameObject.activeSelf);

        // Clicking the slider centres its target, the fruit page, within one frame.
        slider.Click();
        Game.Frames(1);
        Assert.Equal(0f, pages["T_food_fruit"].transform.position.x, 1);
    }

    [Fact]
    public void BuyFood_ShowsPriceAndHunger_BuysOnlyWithEnoughCoins()
    {
        Game.Fresh("Scene_PickFood");
        GameObject card = Obj("Card");
        Obj("Sprite - CostCoinsNumber/Label - CostCoinsNumber", card).AddComponent<UILabel>();
        Obj("Sprite - AddEatingDegree/Label - AddEatingDegree", card).AddComponent<UILabel>();
        // The labels sit at the child paths that the loader reads. It fills them with the apple's
        // price "10" and "+20%", and names the food sprite by item id.
        PickFoodLoader loader = Game.Make<PickFoodLoader>("Buy", card);
        loader._FoodItemId = "I_apple";
        loader._UISprite_Food = Game.Make<UISprite>("Food", card);
        loader.BuyOne = Obj("BuyOne");
        Game.Frames(1);
        Assert.Equal("10", Text(card, "Sprite - CostCoinsNumber/Label - CostCoinsNumber"));
        Assert.Equal("+20%", Text(card, "Sprite - AddEatingDegree/Label - AddEatingDegree"));
        Assert.Equal("I_apple", loader._UISprite_Food.spriteName);

        DALPetItem apple = DALPetItem.GetObjById("I_apple");
        // With 9 coins against a price of 10, Buy changes nothing: no purchase, no coins spent and
        // no child object made.
        DALPetExp.AddCoin(9);
        loader.Buy();
        Assert.Equal(0, apple.GetBoughtCount());
        Assert.Equal(9, DALPetExp.GetCoinCount());
        Assert.Equal(0, loader.transform.childCount);

        // At exactly 10 coins the purchase goes through. The count becomes 1, coins drop to 0 and
        // one child appears under the loader.
        DALPetExp.AddCoin(1);
        loader.Buy();
        Assert.Equal(1, apple.GetBoughtCount());
        Assert.Equal(0, DALPetExp.GetCoinCount());
        Assert.Equal(1, loader.transform.childCount);
        Game.Frames(1);
    }

    /// <summary>A food button as the scene's prefab holds it.</summary>
    static GameObject FoodButton(GameObject parent)
    {
        // The button object carries the names and components that the dining-room controller looks
        // for under each food item.
        GameObject b = Obj("Control - Colored Button - FoodPic", parent);
        b.AddComponent<UISprite>();
        b.AddComponent<UIButton>();
        b.AddComponent<FoodSpriteButton_DiningRoom>();
        return b;
    }

    static void Eat(EatFoodUIController_DiningRoom room, string id)
    {
        // Items under the room are named by food id. A frame after the click lets the eating take
        // effect.
        room.transform.Find(id).GetComponentInChildren<FoodSpriteButton_DiningRoom>().FoodButtonClick();
        Game.Frames(1);
    }

    static string Count(EatFoodUIController_DiningRoom room, string id)
    {
        // The food count is read from the label at the path the FoodUI prefab holds.
        return Text(room.transform.Find(id).gameObject, "UISlicedSprite - Dish/Sprite - FoodNumber - Background/FoodNumber_Label");
    }

    [Fact]
    public void DiningRoom_ListsBoughtFood_EatingRaisesHungerAndUsesItUp_RefusedWhenFull()
    {
        Game.Fresh("DiningRoom_Scene");
        // Two apples and one banana bought before the room starts give it two items with counts
        // "2" and "1".
        DALPetItem apple = DALPetItem.GetObjById("I_apple"), banana = DALPetItem.GetObjById("I_banana");
        apple.Buy();
        apple.Buy();
        banana.Buy();
        // The prefabs: active themselves, held under an inactive object so they stay out of the scene.
        GameObject prefabs = Obj("Prefabs");
        prefabs.SetActive(false);
        GameObject foodUI = Obj("FoodUI", prefabs);
        FoodButton(foodUI);
        Obj("UISlicedSprite - Dish/Sprite - FoodNumber - Background/FoodNumber_Label", foodUI).AddComponent<UILabel>();
        GameObject eatOne = Obj("EatOne", prefabs);
        Game.Make<UISprite>("Sprite", eatOne).gameObject.AddComponent<TweenPosition>();

        Animator girl = Game.Make<Animator>("girl");
        girl.gameObject.AddComponent<GLAniController>();
        GameObject view = Game.Make<UIScrollView>("Scroll View").gameObject;
        GameObject grid = Game.Make<UIGrid>("Grid", view).gameObject;
        grid.AddComponent<UIWrapContent>();
        var room = grid.AddComponent<EatFoodUIController_DiningRoom>();
        room.NoFoodUI = Obj("Item 0_NoFood", prefabs);
        room.FoodUI = foodUI;
        room.EatOne = eatOne;
        room.LeftFood = FoodButton(prefabs);
        room.FoodMoveButtons = Obj("FoodMoveButtons");
        room.middle = Obj("middle");
        Obj("EatedFoodContainer");
        Game.Frames(2);
        Assert.Equal(2, grid.transform.childCount);
        Assert.Equal("2", Count(room, "I_apple"));
        Assert.Equal("1", Count(room, "I_banana"));
        // The move buttons stay hidden with only two items.
        Assert.False(room.FoodMoveButtons.activeSelf);

        DALPetStatus hunger = Game.Status("S_hunger");
        // The apple adds 20 each time: from 50 after the later SubValue(50) it gives 70. Eating
        // plays f02_sit_01, lowers the count and puts an EatOne clone under the scroll view.
        hunger.SubValue(30);
        Eat(room, "I_apple");
        Assert.Equal(70f, hunger.GetValue());
        Assert.Equal("1", Count(room, "I_apple"));
        Assert.Equal(1, apple.GetBoughtCount());
        Assert.True(girl.GetCurrentAnimatorStateInfo(0).IsName("f02_sit_01"));
        Assert.NotNull(view.transform.Find("EatOne(Clone)"));

        // The last banana raises hunger to 100. Its item leaves the grid and its bought count
        // reaches 0.
        Eat(room, "I_banana");
        Assert.Equal(100f, hunger.GetValue());
        Assert.Null(grid.transform.Find("I_banana"));
        Assert.Equal(0, banana.GetBoughtCount());

        // Almost full: refused.
        Eat(room, "I_apple");
        Assert.Equal("1", Count(room, "I_apple"));
        Assert.Equal(1, apple.GetBoughtCount());
        Assert.True(girl.GetCurrentAnimatorStateInfo(0).IsName("f02_sit_00"));

        // Dropping hunger to 50 lets the last apple be eaten. Two frames later the grid holds only
        // the NoFood placeholder clone.
        hunger.SubValue(50);
        Eat(room, "I_apple");
        Assert.Equal(70f, hunger.GetValue());
        Assert.Equal(0, apple.GetBoughtCount());
        Game.Frames(2);
        Assert.Equal(1, grid.transform.childCount);
        Assert.NotNull(grid.transform.Find("Item 0_NoFood(Clone)"));
    }

    [Fact]
    public void RoomObjects_TapsToggleTvOpenDoorOpenStorePageShowGames_NotThroughUI()
    {
        // The four objects stand at x = 100, 200, 300 and 400 on the layers their scripts respond
        // to. The door's Animator starts disabled, so its enabling shows the wardrobe tap.
        Game.Fresh();
        var tv = Game.Make<TVCloseOrOpen>("TVSwitch");
        Game.Tappable(tv.gameObject, "GUI2D", 100, 100);
        tv._tv = Obj("TV");
        var wardrobe = Game.Make<OPenDressDoor>("Wardrobe");
        Game.Tappable(wardrobe.gameObject, "OPenScene", 200, 100);
        Animator door = Game.Make<Animator>("Door");
        door.enabled = false;
        wardrobe._door = door.gameObject;
        var box = Game.Make<SceneChangeBox>("StoreBox");
        box._current_url = SceneChangeBox.Game_Url.PandaRun;
        Game.Tappable(box.gameObject, "GUI2D", 300, 100);
        Game.Make<GLIptController>();
        var show = Game.Make<UIGameShow>();
        show.GameShowPage = Obj("GameShowPage");
        show.GameShowPage.SetActive(false);
        Game.Tappable(Game.Make<BoxGameShow>("GameBox").gameObject, "HotSpot", 400, 100);
        Game.Frames(1);

        // Each TV tap flips the TV object: the first hides it and the second shows it again.
        EngineHost.Tap(100, 100);
        Assert.False(tv._tv.activeSelf);
        EngineHost.Tap(100, 100);
        Assert.True(tv._tv.activeSelf);
        EngineHost.Tap(200, 100);
        Assert.True(door.enabled);
        // The store box tap records exactly one intent, made of the view action and the store link
        // for the chosen game.
        EngineHost.Tap(300, 100);
        Assert.Equal(new[] { "android.intent.action.VIEW", "market://details?id=com.example.store.app2" }, Assert.Single(EngineHost.Intents));
        EngineHost.Tap(400, 100);
        Assert.True(show.GameShowPage.activeSelf);

        // A UI-layer collider at z = 1 in front of the TV switch swallows the tap, so the TV stays
        // on.
        Game.Tappable(Obj("Dialog"), "UI", 100, 100, 1);
        EngineHost.Tap(100, 100);
        Assert.True(tv._tv.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SettingsAndPetInfo_PanelSlidesOpenAndShut_TogglesAndNameShown()
    {
        // The panel slides between _begin (y = −600) and _end (y = −200). The disabled tween shows
        // it idle before any button. The music and sound labels read "Close" while both settings
        // are on, as they are in the first-run save.
        Game.Fresh();
        var m = Game.Make<LevelUIManager>();
        TweenPosition slide = Game.Make<TweenPosition>("Panel");
        slide.enabled = false;
        m._obj_panel = slide.gameObject;
        m._obj_girl = Obj("Girl");
        m._obj_setting = Obj("Setting");
        m._button_girl = Game.Make<UIButton>("ButtonGirl");
        m._button_setting = Game.Make<UIButton>("ButtonSetting");
        m._button = Game.Make<UIButton>("ButtonClose");
        BoxCollider blocker = Game.Make<BoxCollider>("Background");
        m._obj_background = blocker.gameObject;
        m._obj_load = Obj("Load");
        m._begin = Obj("Begin").transform;
        m._begin.localPosition = new Vector3(0, -600, 0);
        m._end = Obj("End").transform;
        m._end.localPosition = new Vector3(0, -200, 0);
        m._lablemusic = Game.Make<UILabel>("Music");
        m._labelSound = Game.Make<UILabel>("Sound");
        Game.Frames(1);
        Assert.False(m._obj_girl.activeSelf || m._obj_setting.activeSelf || m._button.gameObject.activeSelf || blocker.enabled);
        Assert.Equal("Close", m._lablemusic.text);
        Assert.Equal("Close", m._labelSound.text);
        EngineHost.Run(0.3f);
        Assert.Equal(m._begin.localPosition, slide.transform.localPosition);
        Assert.False(m._obj_load.activeSelf);

        // Opening the girl page slides the panel to _end within 0.7 s and turns on the close
        // button and the background blocker. Switching to settings swaps the page without moving
        // the panel.
        m.ButtonGirl();
        EngineHost.Run(0.7f);
        Assert.Equal(m._end.localPosition, slide.transform.localPosition);
        Assert.True(m._obj_girl.activeSelf && m._button.gameObject.activeSelf && blocker.enabled);
        m.ButtonSetting();
        Game.Frames(1);
        Assert.Equal(m._end.localPosition, slide.transform.localPosition);
        Assert.True(m._obj_setting.activeSelf && !m._obj_girl.activeSelf);
        m.ButtonClose();
        EngineHost.Run(0.7f);
        Assert.Equal(m._begin.localPosition, slide.transform.localPosition);
        Assert.False(m._obj_setting.activeSelf || m._button.gameObject.activeSelf || blocker.enabled);
        // Each toggle turns its setting off here, and the label then reads "Open".
        m.OpenOrCloseMusic();
        m.OpenOrCloseSound();
        Assert.False(DALPetInfo.UseMusic || DALPetInfo.UseSound);
        Assert.Equal("Open", m._lablemusic.text);
        Assert.Equal("Open", m._labelSound.text);

        var info = Game.Make<GameInfor_UIController>();
        info.L_Level = Game.Make<UILabel>("Level");
        info.L_NameShow = Game.Make<UILabel>("Name");
        info.L_NameShow1 = Game.Make<UILabel>("Name1");
        info.L_Acc1 = Game.Make<UILabel>("Acc1");
        info.L_Acc2 = Game.Make<UILabel>("Acc2");
        info.I_NameInput = Game.Make<UIInput>("NameInput");
        Game.Frames(1);
        // The first-run save has an empty PetName, yet the name label shows "pretty girl". Level
        // and acceleration show "0" from the zeroed save.
        Assert.Equal("pretty girl", info.L_NameShow.text);
        Assert.Equal("0", info.L_Level.text);
        Assert.Equal("0", info.L_Acc2.text);
        // SetName copies the input's value into both name labels.
        info.I_NameInput.value = "Mia";
        info.SetName();
        Assert.Equal("Mia", info.L_NameShow.text);
        Assert.Equal("Mia", info.L_NameShow1.text);
        info.OpenURL();
        Assert.Equal("http://portal.example/portal.php?mod=view&aid=91", Assert.Single(EngineHost.OpenedUrls));

        var ui = Game.Make<UIController>();
        GameObject dialog = Obj("Dialog");
        // SetEnableOrDisable toggles, so the active dialog is hidden. Calling SetEnable twice
        // leaves it shown rather than toggling it back.
        ui.SetEnableOrDisable(dialog);
        Assert.False(dialog.activeSelf);
        ui.SetEnable(dialog);
        ui.SetEnable(dialog);
        Assert.True(dialog.activeSelf);
        Game.Frames(1);
    }
}

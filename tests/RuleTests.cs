/*
 * Checks, with xUnit and the Game and Engine harness, the game's price, reward and upgrade tables,
 * the upgrade rows, the press level sums, frame replay, stage and shop locks, shop paging, saved
 * bools, the debug console, controller events, coin gifts and press input. Most tests start a
 * scene, drive it with Game.Run command strings such as click, wait, type, key, down and up, then
 * read back components, texts, coins or PlayerPrefs. PlayerPrefs and harness state are shared, so
 * each test opens with Game.Play, Game.Start or PlayerPrefs.DeleteAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GlobalStats;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void PriceUpgradeAndRewardTablesAndTheirThrows()
    {
        // ConvertAll passes each tier, in enum order low to veryHard, to the method group; destroy
        // prices rise by 10 from 30.
        Assert.Equal(new[] { 30, 40, 50, 60 }, Array.ConvertAll(new[] { coastType.low, coastType.medium, coastType.hard, coastType.veryHard }, GlobalObserver.GetCoastPriceDestroyObjects));
        // Static rewards rise by 5 from 10 over the same four tiers.
        Assert.Equal(new[] { 10, 15, 20, 25 }, Array.ConvertAll(new[] { coastType.low, coastType.medium, coastType.hard, coastType.veryHard }, GlobalObserver.GetStaticReward));
        var table = new Dictionary<UpgradeType, int[]>
        {
            { UpgradeType.Mechanics, new[] { 150, 250, 400, 600 } },
            { UpgradeType.Platform, new[] { 120, 170, 270, 420 } },
            { UpgradeType.Press, new[] { 130, 180, 280, 430 } },
            { UpgradeType.Manometr, new[] { 100, 150, 250, 400 } }
        };
        // Casting 0 to 3 to coastType depends on the enum's first four values being low, medium,
        // hard and veryHard in that order.
        foreach (var row in table)
            for (int tier = 0; tier < 4; tier++)
                Assert.Equal(row.Value[tier], GlobalObserver.GetUpgCoast((coastType)tier, row.Key));
        // Value 4 is one past veryHard; each lookup must throw rather than return a default price.
        Assert.Throws<ArgumentOutOfRangeException>(() => GlobalObserver.GetCoastPriceDestroyObjects((coastType)4));
        Assert.Throws<ArgumentOutOfRangeException>(() => GlobalObserver.GetStaticReward((coastType)4));
        Assert.Throws<ArgumentOutOfRangeException>(() => GlobalObserver.GetUpgCoast((coastType)4, UpgradeType.Press));
        // An upgrade type past the four table rows must throw as well.
        Assert.Throws<ArgumentOutOfRangeException>(() => GlobalObserver.GetUpgCoast(coastType.low, (UpgradeType)4));
    }

    [Fact]
    public void UpgradeTiersFollowTheLevelAndFullPastFour()
    {
        // Opening the upgrade panel is what creates the UpgManometr row that the test looks up.
        Game.Play(0);
        Game.Run("click UpgradeOpen");
        upgradeCall row = Game.Get<upgradeCall>("UpgManometr");
        // getC for levels 1 to 4 must match the Manometr row of the table test.
        Assert.Equal(new[] { 100, 150, 250, 400 }, new[] { row.getC(1), row.getC(2), row.getC(3), row.getC(4) });
        Assert.False(row.isFull);
        // Level 0 yields price 0 and marks the row full.
        Assert.Equal(0, row.getC(0));
        Assert.True(row.isFull);
        // Initialize with PBMain clears the full flag and writes the first-tier price 100 into the
        // price text.
        row.Initialize(row.PBMain);
        Assert.False(row.isFull);
        Assert.Equal("100", Game.Text("UpgManometrPrice"));
    }

    [Fact]
    public void PressValuersSumsOffsetsAndSaveKeys()
    {
        Game.Play(0);
        press_500_handler press = Game.Get<press_500_handler>("Press500(Clone)");
        // Prefix, number and suffix are joined with underscores, so the prefix's trailing
        // underscore gives the double underscore.
        Assert.Equal("pressValuerKeyMain__500_shesterKEYMain", press.GenerateKey("pressValuerKeyMain_", 500, "shesterKEYMain"));
        Assert.Equal(0.5655f, press.MechanismSum(), 4);
        Assert.Equal(0.965f, press.PressSum(), 4);
        Assert.Equal(100f, press.addSizeToVerticalOffset());
        // The setter persists the level, which is read back from PlayerPrefs under the key built
        // above.
        press.MechanismIntLevel = 3;
        press.pressIntLevel = 2;
        Assert.Equal(3, PlayerPrefs.GetInt("pressValuerKeyMain__500_shesterKEYMain"));
        // After the change the mechanism valuer is expected to equal 0.34 times 1.69, about
        // 0.5746.
        Assert.Equal(0.34f * 1.69f, press.GetMechanismValuer, 4);
        Assert.Equal(press.GetMassSum(), press.PressSum(), 5);
        // At press level 2 the vertical offset drops from 100 to 0.
        Assert.Equal(0f, press.addSizeToVerticalOffset());
        press.pressIntLevel = 5;
        // RegenerateVisual is called before the checks at level 5: offset 69.2, Gear2 showing
        // gear3, and platform level still 1.
        press.RegenerateVisual();
        Assert.Equal(69.2f, press.addSizeToVerticalOffset(), 3);
        Assert.Equal("gear3", Game.Get<Image>("Gear2").sprite.name);
        Assert.Equal(1, Game.Get<press_500_handler>("Press500(Clone)").platformIntLevel);
    }

    [Fact]
    public void RecordHandlerReplaysSkipsDestroyedAndReportsNoMove()
    {
        Game.Play(0);
        RectTransform arrow = Game.Find("Arrow").transform as RectTransform;
        RectTransform gear = Game.Find("Gear1").transform as RectTransform;
        Image fill = Game.Get<Image>("GaugeFill");
        var record = new RecordHandler();
        record.InitializeStep(new List<RectTransform> { arrow, gear }, Game.Find("Whole1"));
        // Frame 0 with nothing moved reports false.
        Assert.False(record.ApplyFrame(0, false));
        arrow.localPosition = new Vector3(5, 5);
        fill.fillAmount = 0.7f;
        gear.localScale = new Vector3(2, 2, 2);
        // Destroy is deferred until Engine.Step, so replay must then skip the gone gear while
        // still restoring the arrow to (400, 450).
        UnityEngine.Object.Destroy(gear.gameObject);
        Engine.Step();
        Assert.True(record.ApplyFrame(0, false));
        Assert.Equal(new Vector3(400, 450), arrow.localPosition);
        // The fill was not part of this step, so its new amount stays.
        Assert.Equal(0.7f, fill.fillAmount);
        // A second InitializeStep records the fill at 0.7 as frame 1; FrameCount 2 shows that
        // frames accumulate.
        record.InitializeStep(new List<RectTransform> { fill.rectTransform }, Game.Find("Whole1"));
        fill.fillAmount = 0.2f;
        Assert.True(record.ApplyFrame(1, false));
        Assert.Equal(0.7f, fill.fillAmount);
        Assert.Equal(2, record.FrameCount);
    }

    [Fact]
    public void LockStatusAndUnlockerReadSavedValuesFirst()
    {
        // The callback sets Stage2 before start; Stage3 is set afterwards, so lock states must be
        // read when Play opens the menu.
        Game.Start(() => PlayerPrefs.SetInt("Stage2", 0));
        PlayerPrefs.SetInt("Stage3", 1);
        Game.Run("click Play");
        Assert.NotNull(Game.Find("Stage2Lock"));
        Assert.Null(Game.Find("Stage3Lock"));
        Assert.Equal(0, PlayerPrefs.GetInt("Stage1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Stage0"));

        // A saved "True" under this key locks the first shop item; lockStatus(true) rereads the
        // saved "False" and unlocks it.
        Game.Start(() => PlayerPrefs.SetString("u_k_t_l_o_11_22_1", "True"));
        Game.Run("click Play", "click Stage0", "wait 0.5", "click ShopOpen");
        CreateButton[] buttons = Game.Find("ShopItems").GetComponentsInChildren<CreateButton>();
        Assert.True(buttons[0].isLock);
        Assert.NotNull(Game.Find("Lock"));
        PlayerPrefs.SetString("u_k_t_l_o_11_22_1", "False");
        buttons[0].lockStatus(true);
        Assert.False(buttons[0].isLock);
        buttons[3].lockStatus(false);
        Assert.False(buttons[3].isLock);
    }

    [Fact]
    public void ShopPagesWrapBothWays()
    {
        Game.Play(0);
        // Left from the first page wraps to the last page, and two rights return to the first.
        Game.Run("click ShopOpen", "click ShopLeft");
        Assert.Equal("icon5 icon6 icon7 icon8", JobTests.Icons());
        Game.Run("click ShopLeft");
        Assert.Equal("icon1 icon2 icon3 icon4", JobTests.Icons());
        Game.Run("click ShopRight", "click ShopRight");
        Assert.Equal("icon1 icon2 icon3 icon4", JobTests.Icons());

        // BuildGame is private static, so it is bound by reflection and rerun with the library's
        // popUpItemsList cut to three items.
        Action build = (Action)Delegate.CreateDelegate(typeof(Action), typeof(Scenes).GetMethod("BuildGame", BindingFlags.NonPublic | BindingFlags.Static));
        Engine.AddScene(2, "Game", () =>
        {
            build();
            Engine.Live().Select(g => g.GetComponent<ObjectsLibrary>()).First(l => l != null).popUpItemsList.RemoveRange(3, 5);
        });
        Game.Run("click Back", "wait 0.1", "click Stage0", "wait 0.5", "click ShopOpen", "click ShopLeft");
        // With three items the partial page is filled by wrapping, giving icon3 then icon1 icon2
        // icon3.
        Assert.Equal("icon3 icon1 icon2 icon3", JobTests.Icons());
    }

    [Fact]
    public void LoadBoolWritesMissingKeysAndReadsOnlyOneAsTrue()
    {
        // A missing key reads false and is written; a stored 2 also reads false.
        PlayerPrefs.DeleteAll();
        Assert.False(MyUtils.LoadBool("missing"));
        Assert.True(PlayerPrefs.HasKey("missing"));
        PlayerPrefs.SetInt("two", 2);
        Assert.False(MyUtils.LoadBool("two"));
    }

    [Fact]
    public void ConsoleTakesNumbersAsCommands()
    {
        Game.Play(0);
        // Command 2 adds 10000 coins, while 0 and 7 print Invalide Command without any exception.
        Game.Run("type ConsoleInput 2", "key Return", "type ConsoleInput 0", "key Return", "type ConsoleInput 7", "key Return");
        Assert.Equal(10000, Game.Coins);
        Assert.Equal(" \n press 10000 coins \n Invalide Command \n Invalide Command", Game.Text("ConsoleStatus"));
        Assert.DoesNotContain("Exception", Game.Output.ToString());
        // Text typed without Return is not run, so the coin count stays the same.
        Game.Run("type ConsoleInput add_10k_gold", "wait 0.1");
        Assert.Equal(10000, Game.Coins);
    }

    [Fact]
    public void GameControllerEventsWithoutListeners()
    {
        Game.Start();
        GameController game = new GameObject("Bare").AddComponent<GameController>();
        // Each event value must run with no listeners attached, while an unknown value 99 throws.
        foreach (EventsName e in Enum.GetValues(typeof(EventsName))) game.eventHandl(e);
        Assert.Throws<ArgumentOutOfRangeException>(() => game.eventHandl((EventsName)99));
        game.SetBackVisual();
        Assert.False(SoundController.Instance.src.GetElementAtName("click").isPlaying);
        // InitObject(null) is expected to log the "don't start init" message.
        game.InitObject(null);
        Assert.Contains("don't start init", Game.Output.ToString());
    }

    [Fact]
    public void CoinGiftWithoutSavedObjectGivesNothing()
    {
        Game.Start();
        // Start writes AddedGoldNumber2 as 2 and leaves coins at 0; setting getObj3 later and
        // coming back from Play still gives nothing.
        Assert.Equal(2, PlayerPrefs.GetInt("AddedGoldNumber2"));
        Assert.Equal(0, Game.Coins);
        PlayerPrefs.SetInt("getObj3", 1);
        Game.Run("click Play", "click Back", "wait 0.1");
        Assert.Equal(0, Game.Coins);
    }

    [Fact]
    public void PressIgnoresInputOnceCrushed()
    {
        Game.Play(0);
        // A 3-second hold crushes the object for 10 coins; the later press adds no coins and plays
        // no press_ sound.
        Game.Run("down PressButton", "wait 3", "up PressButton", "wait 1", "down PressButton", "wait 0.5", "up PressButton");
        Assert.Equal(10, Game.Coins);
        Assert.DoesNotContain(SoundController.Instance.src, s => s.isPlaying && s.clip.name.StartsWith("press_"));
    }
}

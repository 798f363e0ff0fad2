/*
 * Drives the whole player through Game's helpers. Each test starts afresh with Game.Start or
 * Game.Play, sends host commands (click, down, up, key, type, wait) or steps the engine directly,
 * then checks named scene objects, texts, coins, PlayerPrefs and captured console lines. Engine,
 * PlayerPrefs, the captured output and the singletons are static and shared, which is why the
 * assembly turns off parallel test runs.
 */
using System;
using System.Linq;
using GlobalStats;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of JOBS.md, through the scenes that the player builds and its commands.
/// </summary>
public class JobTests
{
    [Fact]
    public void J01_MenuDemoCrushesTheBallAndRepeats()
    {
        Game.Start();
        bool squashed = false, pieces = false, hand = false, slidOut = false, again = false;
        float lowest = float.MaxValue;
        // 60 * 9 = 540 engine steps; each flag is ORed in, so it stays true once its state was
        // seen in any step.
        for (int frame = 0; frame < 60 * 9; frame++)
        {
            Engine.Step();
            lowest = Math.Min(lowest, Game.Position("DemoPress").y);
            squashed |= Game.Find("BallSquash") != null && Game.Find("BallSquash").transform.localScale.y < 1f;
            pieces |= Game.Find("BallPieces") != null;
            hand |= Game.Find("Hand") != null;
            slidOut |= Game.Position("Ball").x < -690f;
            // Counts as a repeat only after the slide out: the ball must then be seen again
            // between x 0 and 600.
            again |= slidOut && Game.Position("Ball").x < 600f && Game.Position("Ball").x > 0f;
        }
        // lowest is the press's lowest local y over all steps, so the press must have come down to
        // -60 or below.
        Assert.True(lowest <= -60f && squashed && pieces && hand && slidOut && again);
    }

    [Fact]
    public void J02_PlayLoadsStageSelectWithAnInterstitial()
    {
        Game.Start();
        Game.Run("wait 0.5", "click Play");
        Assert.Equal(1, Engine.SceneIndex);
        Assert.Equal(new[] { "click" }, SoundController.Instance.src.Where(s => s.isPlaying).Select(s => s.clip.name));
        string output = Game.Output.ToString();
        Assert.Contains("Google Mobile Ads: showed interstitial", output);
        // Single fails on a second initialization line, so entering the select scene must not
        // initialize the ads again.
        Assert.Single(output.Split('\n'), l => l.StartsWith("Google Mobile Ads: initialized"));
    }

    [Fact]
    public void J03_MoreAndPrivacyPolicyOpenTheirLinks()
    {
        Game.Start();
        Game.Run("click More", "click PrivacyPolicy");
        Assert.Contains("Application.OpenURL: market://search?q=pub:BelroDor", Game.Output.ToString());
        // The policy link is read from the Menu's component, so the test follows whatever URL it
        // holds.
        Assert.Contains("Application.OpenURL: " + Game.Get<MainMenuControll>("Menu").URL_PrivatePolice, Game.Output.ToString());
    }

    [Fact]
    public void J04_SavedObjectGivesOneCoinGift()
    {
        Game.Start(() => PlayerPrefs.SetInt("getObj7", 1));
        Game.Run("click Play", "key Escape", "wait 0.1");
        Assert.Equal(0, Engine.SceneIndex);
        // Escape from the select scene returns to the menu, and the gift must have landed once:
        // 100 coins and AddedGoldNumber2 at 1.
        Assert.Equal(100, Game.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("AddedGoldNumber2"));
    }

    [Fact]
    public void J05_EscapeInTheMenuQuits()
    {
        Game.Start();
        Game.Run("key Escape");
        Assert.True(Engine.Quit);
        Assert.Contains("Application.Quit", Game.Output.ToString());
    }

    [Fact]
    public void J06_BackGoesToTheSceneAtIndex()
    {
        Game.Play(0);
        Game.Run("down PressButton", "click Back", "wait 0.1");
        Assert.Equal(1, Engine.SceneIndex);
        Assert.Equal(new[] { "click" }, SoundController.Instance.src.Where(s => s.isPlaying).Select(s => s.clip.name));
        // Escape from the select scene and its iOSBack button both lead back to the menu, index 0.
        Game.Run("key Escape", "wait 0.1");
        Assert.Equal(0, Engine.SceneIndex);
        Game.Run("click Play", "click iOSBack", "wait 0.1");
        Assert.Equal(0, Engine.SceneIndex);
    }

    [Fact]
    public void J07_StageOpensWithItsPressAndBackground()
    {
        Game.Start(() => PlayerPrefs.SetInt("Stage2", 1));
        Game.Run("click Play", "down Stage2", "wait 0.2");
        Assert.Equal(Color.gray, Game.Get<Image>("Stage2").color);
        // While Stage2 is held its image is gray; the stage opens only after the release.
        Game.Run("up Stage2", "wait 0.2");
        Assert.Equal(2, Engine.SceneIndex);
        Assert.NotNull(Game.Find("Press3000(Clone)"));
        Assert.Equal("bg2", Game.Get<Image>("Background").sprite.name);
    }

    [Fact]
    public void J08_LockedStageUnlocksByAd()
    {
        Game.Start();
        Game.Run("click Play", "click Stage1");
        // Stage1 was not saved as unlocked, so clicking it asks for an ad instead of opening it.
        Assert.Equal("Open new element for viewing ads?", Game.Text("PopupText"));
        Game.Run("click PopupClose", "click Stage1", "click PopupDo");
        Assert.Single(Game.Output.ToString().Split('\n'), l => l.StartsWith("Unity Ads: showed"));
        Assert.Null(Game.Find("Stage1Lock"));
        Game.Run("click Back", "wait 0.1", "click Play");
        Assert.Null(Game.Find("Stage1Lock"));
        Assert.NotNull(Game.Find("Stage2Lock"));
        Game.Run("click Stage2", "click Stage3", "click PopupDo");
        // After clicks on the locked Stage2 and on Stage3, one PopupDo must bring the count of
        // shown ads to two.
        Assert.Equal(2, Game.Output.ToString().Split('\n').Count(l => l.StartsWith("Unity Ads: showed")));
    }

    [Fact]
    public void J09_EachPressCrushesForCoins()
    {
        foreach (int stage in new[] { 0, 1, 2, 3 })
        {
            Game.Play(stage);
            float gear = Game.Find("Gear1").transform.localEulerAngles.z;
            Game.Run("down PressButton", "wait 0.3");
            // Holding the press for 0.3 s turns Gear1, starts filling the gauge and removes Hand.
            Assert.NotEqual(gear, Game.Find("Gear1").transform.localEulerAngles.z);
            Assert.True(Game.Get<Image>("GaugeFill").fillAmount > 0f);
            Assert.Null(Game.Find("Hand"));
            Game.Run("wait 2", "up PressButton");
            Assert.NotNull(Game.Find("Pieces1"));
            Assert.Null(Game.Find("Squash1"));
            // Mathf.RoundToInt(10 * 0.965f) is RoundToInt(9.65), that is 10 coins for one crush.
            Assert.Equal(Mathf.RoundToInt(10 * 0.965f), Game.Coins);
            Vector3 press = Game.Position("PressRect");
            Game.Run("wait 0.5");
            Assert.Equal(press, Game.Position("PressRect"));
        }
    }

    [Fact]
    public void J10_ReplayRestoresTheObjectToCrushAgain()
    {
        Game.Play(0);
        Game.Run("down PressButton", "wait 2", "up PressButton", "click BackVisualize");
        // BackVisualize pauses time at once; after a wait of 1 it runs again.
        Assert.Equal(0f, Time.timeScale);
        Game.Run("wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Game.Find("Whole1"));
        Assert.Null(Game.Find("Pieces1"));
        Game.Run("down PressButton", "wait 2", "up PressButton");
        // The object is whole again, and a second crush adds another 10, making 20.
        Assert.Equal(20, Game.Coins);
    }

    [Fact]
    public void J11_ClearFlingsTheObjectAndIgnoresThePress()
    {
        Game.Play(0);
        Game.Run("click Clear", "wait 0.2");
        Assert.True(Game.Position("Whole1").x > 10f);
        Game.Run("wait 0.5", "down PressButton", "wait 0.5", "up PressButton");
        Assert.Null(Game.Find("Object1(Clone)"));
        Assert.Null(Game.Find("Whole1"));
        // With no object left, the press held for 0.5 s still reads y 300.
        Assert.Equal(300f, Game.Position("PressRect").y);
    }

    [Fact]
    public void J12_ShopPagesAndSwapsTheObject()
    {
        Game.Play(0);
        Game.Run("click ShopOpen");
        Assert.Equal("icon1 icon2 icon3 icon4", Icons());
        Game.Run("click ShopRight");
        Assert.Equal("icon5 icon6 icon7 icon8", Icons());
        Game.Run("click ShopItem(Clone)#3", "click ShopRight");
        // Another ShopRight from the second page comes back to icons 1 to 4.
        Assert.Equal("icon1 icon2 icon3 icon4", Icons());
        Game.Run("click ShopItem(Clone)#2", "wait 0.6");
        Assert.Null(Game.Find("ShopPopup"));
        Assert.Null(Game.Find("Object1(Clone)"));
        Assert.NotNull(Game.Find("Object2(Clone)"));
        // Choosing the second item closes the popup within 0.6 s, swaps Object1 for Object2 and
        // sets the press's gold value to 15.
        Assert.Equal(15, Game.Get<press_500_handler>("Press500(Clone)").GOLD_VALUE);
    }

    internal static string Icons()
    {
        return string.Join(" ", Game.Find("ShopItems").GetComponentsInChildren<CreateButton>().Select(b => b.icoImage.sprite.name));
    }

    [Fact]
    public void J13_AdsLockedObjectUnlocksByAd()
    {
        Game.Play(0);
        Game.Run("click ShopOpen", "click ShopItem(Clone)#4");
        Assert.Null(Game.Find("Object4(Clone)"));
        Game.Run("click PopupDo");
        Assert.Contains("Unity Ads: showed", Game.Output.ToString());
        // The ad saves the string False under this key, and the item's Lock object goes.
        Assert.Equal("False", PlayerPrefs.GetString("u_k_t_l_o_11_22_4"));
        Assert.Null(Game.Find("Lock"));
        Game.Run("click ShopItem(Clone)#4", "wait 0.6");
        Assert.NotNull(Game.Find("Object4(Clone)"));
    }

    [Fact]
    public void J14_PriceLockedObjectIsBoughtOrOffersCoins()
    {
        Game.Play(0);
        Game.Coins = 100;
        Game.Run("click ShopOpen", "click ShopRight", "click ShopItem(Clone)#3");
        Assert.Equal("Buy for 50 coins?", Game.Text("PopupText"));
        Game.Run("click PopupDo");
        Assert.Equal(50, Game.Coins);
        // Index 2 is the third item on the page, which is no longer locked.
        Assert.False(Game.Find("ShopItems").GetComponentsInChildren<CreateButton>()[2].isLock);
        Game.Run("click ShopItem(Clone)#4");
        Assert.Equal("Not enough coins. Watch ads and get 100 coins?", Game.Text("PopupText"));
        Game.Run("click PopupDo");
        // With 50 coins left the fourth item can't be bought, and the ad adds 100: 50 + 100 = 150.
        Assert.Equal(150, Game.Coins);
    }

    [Fact]
    public void J15_UpgradesChargeAndRaiseLevels()
    {
        Game.Play(2);
        Game.Coins = 2000;
        Game.Run("click UpgradeOpen", "click UpgPressButton");
        // The first press upgrade on stage 2 costs 130: 2000 - 130 = 1870.
        Assert.Equal(1870, Game.Coins);
        Assert.Equal("LEVEL 2", Game.Text("UpgPressLevel"));
        Assert.Equal(0.4f, Game.Get<Image>("UpgPressFill").fillAmount, 3);
        Assert.NotNull(Game.Find("PressL2"));
        Assert.NotNull(Game.Find("SecondPressL2"));
        Game.Run("click UpgPressButton", "click UpgPressButton", "click UpgPressButton");
        // Three more upgrades cost 180, 280 and 430, leaving 2000 - 1020 = 980 coins, after which
        // the price reads FULL.
        Assert.Equal(2000 - 130 - 180 - 280 - 430, Game.Coins);
        Assert.Equal("FULL", Game.Text("UpgPressPrice"));
        Assert.Null(Game.Find("UpgPressButton"));
        Game.Coins = 100;
        Game.Run("click UpgMechanicsButton");
        Assert.Equal(100, Game.Coins);
        Assert.Equal("LEVEL 1", Game.Text("UpgMechanicsLevel"));
        // With 100 coins the mechanics upgrade charges nothing, stays at LEVEL 1 and offers coins
        // for an ad instead.
        Assert.Equal("Not enough coins. Watch ads and get 100 coins?", Game.Text("PopupText"));
    }

    [Fact]
    public void J16_CoinCounterShowsCoinsNextFrame()
    {
        Game.Play(0);
        Game.Coins = 1234;
        Engine.Step();
        // The Money text shows the new count after one engine step.
        Assert.Equal("1234", Game.Text("Money"));
    }

    [Fact]
    public void J17_ConsoleCommands()
    {
        Game.Play(0);
        Game.Coins = 1000;
        Game.Run("click UpgradeOpen", "click UpgPlatformButton", "type ConsoleInput add_10k_gold", "key Return");
        // The platform upgrade costs 120 and the console command adds 10000: 1000 - 120 + 10000 =
        // 10880.
        Assert.Equal(1000 - 120 + 10000, Game.Coins);
        Assert.Equal("LEVEL 2", Game.Text("UpgPlatformLevel"));
        Game.Run("type ConsoleInput hp_reset_press", "key Return", "type ConsoleInput hello", "key Return");
        Assert.Equal(1, Game.Get<press_500_handler>("Press500(Clone)").platformIntLevel);
        Assert.Equal("LEVEL 1", Game.Text("UpgPlatformLevel"));
        // The status starts with a space, and each reply is added after a line break and a space,
        // the unknown command's reply included.
        Assert.Equal(" \n press 10000 coins \n press 500 reseted \n Invalide Command", Game.Text("ConsoleStatus"));
    }

    [Fact]
    public void J18_TextsFollowTheSystemLanguage()
    {
        string lang = Environment.GetEnvironmentVariable("LANG");
        try
        {
            // LC_ALL is cleared because Application.systemLanguage checks it before LANG.
            Environment.SetEnvironmentVariable("LC_ALL", null);
            Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            Game.Start();
            Assert.Equal("Privacy Policy", Game.Text("PrivacyPolicyLabel"));
            Environment.SetEnvironmentVariable("LANG", "uk_UA.UTF-8");
            Game.Start();
            Assert.Equal("Политика Конфеденциальности", Game.Text("PrivacyPolicyLabel"));
            // A key with no entry gives the text parse error.
            Assert.Equal("parse error", Localization.inst.GetString("no such key"));
        }
        finally
        {
            // Only LANG is put back; LC_ALL stays cleared after the test.
            Environment.SetEnvironmentVariable("LANG", lang);
        }
    }

    [Fact]
    public void J19_SoundsPlayLoopAndStopByName()
    {
        Game.Start();
        SoundController sound = SoundController.Instance;
        sound.Play("press_loop2", true);
        sound.PlayNotPlaying("coin");
        sound.Play("no such sound");
        // The unknown name starts nothing; the names are sorted, so the order of the sources does
        // not matter.
        Assert.Equal(new[] { "coin", "press_loop2" }, sound.src.Where(s => s.isPlaying).Select(s => s.clip.name).OrderBy(n => n));
        Game.Run("wait 1");
        Assert.True(sound.src.GetElementAtName("press_loop2").isPlaying);
        Assert.False(sound.src.GetElementAtName("coin").isPlaying);
        sound.Stop("press_loop2");
        Assert.DoesNotContain(sound.src, s => s.isPlaying);
        Game.Run("click Play", "wait 0.1");
        // The controller survives the scene change as the same instance and plays the click.
        Assert.Same(sound, SoundController.Instance);
        Assert.True(sound.src.GetElementAtName("click").isPlaying);
    }

    [Fact]
    public void J20_NativeFeaturesReachTheAndroidPlugin()
    {
        Game.Start();
        Game.Run("click ShortToast", "click LongToast", "click AlertDialog", "click Share", "click OpenCamera", "click SendNotification");
        // AdCallbackhandler is not public, so reflection calls it with a failed result on the
        // ShowUnityAd instance.
        typeof(ShowUnityAd).GetMethod("AdCallbackhandler", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(ShowUnityAd.inst, new object[] { UnityEngine.Advertisements.ShowResult.Failed });
        // 51 is the length of the prefix matched in Where, so each entry keeps just the call and
        // its arguments.
        string[] calls = Game.Output.ToString().Split('\n').Where(l => l.StartsWith("Android: ozgurgorgulu.unitydeviceinfoplugin.Native.")).Select(l => l.Substring(51)).ToArray();
        Assert.Equal(new[]
        {
            "SetContext(com.unity3d.player.UnityPlayer.currentActivity)",
            "ShowToast(\"Short toast\", False)",
            "ShowToast(\"Long toast\", True)",
            "ShowAlertDialog(\"This is alert dialog title.\", \"Sample message\", \"Dismiss\", True)",
            "Share(\"This is shared text.\", \"Example share intent\")",
            "OpenCamera()",
            "SendNotification(\"Notification title\", \"Notification content\")",
            "ShowToast(\"Failed to load the video. Check internet connection\", True)"
        }, calls);
    }

    [Fact]
    public void J21_SplashMovesThenHidesItsElements()
    {
        Game.Start();
        GameObject logo = Game.Find("SplashLogo");
        Game.Run("wait 0.1");
        // After 0.1 s the logo's local y is between 1 and 599, so it is still moving.
        Assert.InRange(logo.transform.localPosition.y, 1f, 599f);
        Game.Run("wait 0.2");
        Assert.False(logo.activeSelf);
        Assert.Equal(new Vector3(0, 600), logo.transform.localPosition);
        // By 0.3 s the logo has stopped at (0, 600) and been hidden, and the title no longer
        // exists.
        Assert.Null(Game.Find("SplashTitle"));
    }

    [Fact]
    public void J22_HelperCallsAnswerAsTheirCommentsSay()
    {
        Game.Start();
        // An empty array gives the default, 0.
        Assert.Equal(0, new int[0].RandomElement());
        Assert.Contains(new[] { 4, 5 }.RandomElement(), new[] { 4, 5 });
        var sources = SoundController.Instance.src;
        Assert.Equal("trash", sources.GetElementAtName("trash").clip.name);
        Assert.Null(sources.GetElementAtName("no such sound"));
        sources[0].Play();
        // With the first source playing, the first source not playing is the second.
        Assert.Same(sources[1], sources.GetNotPlaying());
        Assert.Null(sources.GetEmptySrc());
        Image image = Game.Get<Image>("Play");
        image.ToGray(0f);
        Assert.Equal(Color.gray, image.color);
        image.ToWhite(0.5f);
        // 0.75 is halfway between gray's 0.5 and white's 1.
        Assert.Equal(new Color(0.75f, 0.75f, 0.75f), image.color);
        image.ToColor(Color.black, 1f);
        // Right after ToColor with 1f, the color is still unchanged.
        Assert.Equal(new Color(0.75f, 0.75f, 0.75f), image.color);
        MyUtils.SaveBool("flag", true);
        Assert.True(MyUtils.LoadBool("flag"));
        // Expected values of the price tables for a few difficulty and upgrade pairs.
        Assert.Equal(40, GlobalObserver.GetCoastPriceDestroyObjects(coastType.medium));
        Assert.Equal(180, GlobalObserver.GetUpgCoast(coastType.medium, UpgradeType.Press));
        Assert.Equal(600, GlobalObserver.GetUpgCoast(coastType.veryHard, UpgradeType.Mechanics));
        Assert.Equal(25, GlobalObserver.GetStaticReward(coastType.veryHard));
    }
}

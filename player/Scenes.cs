/*
 * Builds the game's three scenes in code and registers each builder with Engine under indices 0 to
 * 2. Small helpers at the end create every object: Node makes a sized RectTransform, Img adds an
 * Image with a fresh sprite named after the object, and Btn, Txt and Label build on Img and Node.
 * Prefabs (crushable objects, the shop button and four presses) are built with no parent and
 * handed to Engine.MakeAsset; the Game scene then stores them in its ObjectsLibrary. Press<T>
 * fills the fields all presses share, and each Press500/1500/3000/8000 adds its own parts before
 * the asset is made. The builders then wire these objects into the menu, select and game
 * controllers.
 */
using System.Collections.Generic;
using System.Linq;
using GlobalStats;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The three scenes of the game, built in code as their scene files would hold them, with blank
/// placeholder sprites and sounds.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The sounds that the scripts play by name.
    /// </summary>
    static readonly string[] soundNames = new[] { "click", "pp1", "pp2", "levelup", "coin", "coinDown", "trash", "press_start", "press_end" }
        .Concat(Enumerable.Range(1, 5).Select(i => "press_loop" + i))
        .Concat(Enumerable.Range(1, 8).SelectMany(i => new[] { i + "Idle", i + "Down", i + "Finish", i + "Finish2" }))
        .ToArray();

    public static void Register()
    {
        // Index 0 is the scene that PlayerHost.Start loads first.
        Engine.AddScene(0, "Start", BuildStart);
        Engine.AddScene(1, "Select", BuildSelect);
        Engine.AddScene(2, "Game", BuildGame);
    }

    static void BuildStart()
    {
        // Every scene gets a 1080 by 1920 root canvas at the origin, and all its UI hangs below
        // it.
        Transform canvas = Node("Canvas", null, 0, 0, 1080, 1920).transform;
        // The sound source list starts empty, and one clip is made per name in soundNames, 46 in
        // all (9 named, 5 loops, 8 objects times 4).
        SoundController sound = new GameObject("SoundController").AddComponent<SoundController>();
        sound.src = new List<AudioSource>();
        // Clips whose names start with "press_loop" last 2 seconds and all others 0.5 seconds.
        sound.clip = soundNames.Select(n => new AudioClip(n, n.StartsWith("press_loop") ? 2f : 0.5f)).ToList();
        new GameObject("ShowUnityAd").AddComponent<ShowUnityAd>();
        new GameObject("NativeFeatues").AddComponent<NativeFeatues>();
        new GameObject("AdmobController").AddComponent<AdmobController>();

        MainMenuControll menu = Node("Menu", canvas).AddComponent<MainMenuControll>();
        Label("Title", canvas, "appName", 0, 700);
        menu._Do = Btn("Play", canvas, 0, 400);
        menu._More = Btn("More", canvas, 0, 250);
        menu._PrivPolice = Btn("PrivacyPolicy", canvas, 0, 100);
        Label("PrivacyPolicyLabel", menu._PrivPolice.transform, "PrivPolice");
        // The six native-feature buttons sit on y = -700, 120 apart from x = -300 to 300. Each
        // lambda reads NativeFeatues.inst only when clicked, not while the scene is built.
        Btn("ShortToast", canvas, -300, -700, () => NativeFeatues.inst.ShowShortToast("Short toast"));
        Btn("LongToast", canvas, -180, -700, () => NativeFeatues.inst.ShowLongToast("Long toast"));
        Btn("AlertDialog", canvas, -60, -700, () => NativeFeatues.inst.ShowAlertDialog());
        // The Share button's label is a localised child of the button itself.
        Label("ShareLabel", Btn("Share", canvas, 60, -700, () => NativeFeatues.inst.Share()).transform, "share");
        Btn("OpenCamera", canvas, 180, -700, () => NativeFeatues.inst.OpenCamera());
        Btn("SendNotification", canvas, 300, -700, () => NativeFeatues.inst.SendNotification());

        RectTransform demo = Node("Demo", canvas, 0, -250, 1080, 600).transform as RectTransform;
        menu.parant = demo;
        // The dots sit at x = ±700 within the demo node, which is 1080 wide.
        menu.leftDot = Node("LeftDot", demo, -700, 0).transform as RectTransform;
        menu.rightDot = Node("RightDot", demo, 700, 0).transform as RectTransform;
        menu.press = Img("DemoPress", demo, 0, 300, 200, 100).rectTransform;
        GameObject ball = Node("Ball", demo, 700, 0);
        menu.bballObject = ball;
        menu.imageToStatus = Img("BallWhole", ball.transform).rectTransform;
        // The squashed, broken and hand images start inactive, and only the whole ball shows at
        // first.
        menu.ImageToScaler = Img("BallSquash", ball.transform, 0, 0, 100, 100, false).rectTransform;
        menu.DestroyedObject = Img("BallPieces", ball.transform, 0, 0, 100, 100, false).rectTransform;
        menu.DestroyedObject2 = Img("BallPieces2", ball.transform, 0, 0, 100, 100, false).rectTransform;
        menu.handRect = Img("Hand", ball.transform, 0, 150, 80, 80, false).rectTransform;
        // These are fixed tuning numbers for the menu's demo animation.
        menu.waitTime = 0.5f;
        menu.downerEndedPositionY = 360f;
        menu.waitTimeFromSeconds = 0.05f;
        menu.downerStepY = 10f;
        menu.scaleStepY = 0.1f;

        Splash splash = Node("Splash", canvas).AddComponent<Splash>();
        // Both lists hold two entries in the same order: logo then title.
        splash.trList = new List<RectTransform> { Img("SplashLogo", splash.transform, 0, 0).rectTransform, Img("SplashTitle", splash.transform, 0, -150).rectTransform };
        splash.trPosList = new List<Vector3> { new Vector3(0, 600), new Vector3(0, -900) };
    }

    static void BuildSelect()
    {
        Transform canvas = Node("Canvas", null, 0, 0, 1080, 1920).transform;
        GameObject stages = Node("StageList", canvas);
        // Four stages at y = 500, 200, -100 and -400. Only stage 0 starts unlocked, and numberBag
        // carries each stage's index.
        for (int i = 0; i < 4; i++)
        {
            Image stage = Img("Stage" + i, stages.transform, 0, 500 - 300 * i, 600, 250);
            Selector selector = stage.gameObject.AddComponent<Selector>();
            selector.numberBag = i;
            selector.isLock = i > 0;
            // Each stage's lock icon is a child of its stage, at x = 200 within it.
            selector.lockobject = Img("Stage" + i + "Lock", stage.transform, 200, 0, 80, 80).gameObject;
            selector.imageTintList = new List<Image> { stage };
        }
        Popup(canvas);
        // The Back button's BackHandler gets Index 0 here and 1 in the game scene.
        Btn("Back", canvas, -400, 850).gameObject.AddComponent<BackHandler>().Index = 0;
        Button iosBack = Btn("iOSBack", canvas, 400, 850);
        iOSTweaks tweaks = iosBack.gameObject.AddComponent<iOSTweaks>();
        // Empty arrays, so the iOS tweaks have no objects to enable or disable.
        tweaks.disableGameObjects = new GameObject[0];
        tweaks.enableGameObject = new GameObject[0];
        // The stage list's VerticalLayoutGroup is made here and handed to the tweaks.
        tweaks.chooseTopPad = stages.AddComponent<VerticalLayoutGroup>();
        iosBack.onClick.AddListener(tweaks.Back);
    }

    static void BuildGame()
    {
        Transform canvas = Node("Canvas", null, 0, 0, 1080, 1920).transform;
        Img("Background", canvas, 0, 0, 1080, 1920).gameObject.AddComponent<SetBG>();

        List<ItemsClass> items = Items();
        ObjectsLibrary library = Node("ObjectsLibrary", canvas).AddComponent<ObjectsLibrary>();
        // Four backgrounds, bg0 to bg3, one per stage, as for the four presses below.
        library.bgList = Enumerable.Range(0, 4).Select(i => new Sprite("bg" + i, 1080, 1920)).ToList();
        library.popUpItemsList = items;
        library.prefabToPopUp = ShopButton();
        // Every press starts with the first item's object, Object1.
        library.pressList = new List<GameObject>
        {
            Press500(items[0].CreateObj).gameObject,
            Press1500(items[0].CreateObj).gameObject,
            Press3000(items[0].CreateObj).gameObject,
            Press8000(items[0].CreateObj).gameObject
        };

        // A 1080 by 1400 node, the same size as every press root built in Press<T>.
        GameObject gameRoot = Node("GameController", canvas, 0, 0, 1080, 1400);
        Img("Floor", gameRoot.transform, 0, -200, 1080, 40);
        Img("Shelf", gameRoot.transform, 0, 650, 1080, 40);
        GameController game = gameRoot.AddComponent<GameController>();
        game.moneyText = Txt("Money", canvas, 400, 900);

        // The upgrade panel starts hidden.
        GameObject upgrades = Node("UpgradePanel", canvas, 0, -500, 1000, 600, false);
        upgradePopUp upgradePanel = upgrades.AddComponent<upgradePopUp>();
        // One row per upgrade type at y = 200, 70, -60 and -190, in the enum's order.
        upgradePanel.callsList = new[] { UpgradeType.Mechanics, UpgradeType.Platform, UpgradeType.Press, UpgradeType.Manometr }
            .Select((type, i) => UpgradeRow(type, upgrades.transform, 200 - 130 * i)).ToList();
        game.UpgradePopUp = upgradePanel;

        UI_handler ui = Node("UI", canvas).AddComponent<UI_handler>();
        // The shop popup starts hidden. Its items go under ShopItems, and its left and right
        // buttons sit at x = ±450.
        ui.popupObject = Node("ShopPopup", canvas, 0, -500, 1000, 600, false);
        ui.perent_to_create = Node("ShopItems", ui.popupObject.transform).transform as RectTransform;
        ui.leftB = Btn("ShopLeft", ui.popupObject.transform, -450, 0);
        ui.rightB = Btn("ShopRight", ui.popupObject.transform, 450, 0);
        ui.OpennButton = Btn("ShopOpen", canvas, -400, -900);
        ui.backVisualizeButton = Btn("BackVisualize", canvas, 0, -900);
        ui.popupUPGOpenner = Btn("UpgradeOpen", canvas, 400, -900);
        // Named sprites for the open and closed looks of the shop and upgrade buttons.
        ui.ObjPopOff = new Sprite("shopClosed", 100, 100);
        ui.ObjPopOn = new Sprite("shopOpen", 100, 100);
        ui.popUpgStatical = new Sprite("upgradeOpen", 100, 100);
        ui.popUpgSelected = new Sprite("upgradeClosed", 100, 100);
        // The same upgrade panel object goes to both the game controller (as its component) and
        // the UI handler.
        ui.ppUpgObj = upgrades;

        Popup(canvas);

        // The console sits at y = 800; its panel holds the input field and a status text 60 below.
        ConsoleInGame console = Node("Console", canvas, 0, 800).AddComponent<ConsoleInGame>();
        console.ConsoleObj = Node("ConsolePanel", console.transform);
        console.InputConsole = Node("ConsoleInput", console.ConsoleObj.transform).AddComponent<InputField>();
        console.StatusText = Txt("ConsoleStatus", console.ConsoleObj.transform, 0, -60);

        Btn("Back", canvas, -400, 850).gameObject.AddComponent<BackHandler>().Index = 1;
        // The Clear button calls game.ClearButton directly as its listener.
        Btn("Clear", canvas, 400, 700, game.ClearButton);
        Label("ShakeLabel", canvas, "shake", 0, 700);
    }

    static upgradeCall UpgradeRow(UpgradeType type, Transform parent, float y)
    {
        // Child names take the type as prefix: for Press they are "UpgPress", "UpgPressButton",
        // "UpgPressFill" and so on.
        upgradeCall row = Node("Upg" + type, parent, 0, y, 900, 120).AddComponent<upgradeCall>();
        row.thisUPGType = type;
        row.upgButton = Btn("Upg" + type + "Button", row.transform, 350, 0);
        row.filledImage = Img("Upg" + type + "Fill", row.transform, 0, 0, 400, 40);
        // Filled, so the row's fill shows in Describe as fill=.
        row.filledImage.type = Image.Type.Filled;
        row.PriceText = Txt("Upg" + type + "Price", row.transform, 350, -50);
        row.levelText = Txt("Upg" + type + "Level", row.transform, -350, 0);
        return row;
    }

    static void Popup(Transform canvas)
    {
        popup dialog = Node("Popup", canvas).AddComponent<popup>();
        dialog.PopUpColor = ColorPopUp.black;
        // The panel starts hidden, and every other popup part is its child, so all of them hide
        // with it.
        dialog.StatObj = Node("PopupPanel", dialog.transform, 0, 0, 800, 500, false);
        dialog.bg_ = Img("PopupBg", dialog.StatObj.transform, 0, 0, 800, 500).gameObject;
        dialog.DescriptionText = Txt("PopupText", dialog.StatObj.transform, 0, 100);
        // The do and close buttons sit at x = -150 and 150, 150 below the panel's centre.
        dialog.do_ = Btn("PopupDo", dialog.StatObj.transform, -150, -150);
        dialog.close_ = Btn("PopupClose", dialog.StatObj.transform, 150, -150);
        Label("PopupDoLabel", dialog.do_.transform, "do");
    }

    /// <summary>
    /// Eight shop items: three free, three locked behind an ad, two behind a price.
    /// </summary>
    static List<ItemsClass> Items()
    {
        var items = new List<ItemsClass>();
        for (int i = 0; i < 8; i++)
        {
            // Worked case i = 6: Object7, priceLock, coast hard (6 % 4 = 2), Scores 40,
            // isFirstLock true, key ending "_7".
            items.Add(new ItemsClass
            {
                CreateObj = CrushObject(i + 1),
                lockType = i < 6 ? LockType.adsLock : LockType.priceLock,
                coast = (coastType)(i % 4),
                icon = new Sprite("icon" + (i + 1), 200, 200),
                isFirstLock = i >= 3,
                Scores = 10 + 5 * i,
                unlockKey = "u_k_t_l_o_11_22_" + (i + 1)
            });
        }
        return items;
    }

    /// <summary>
    /// A crushable object prefab: whole, squashed, and two sets of broken pieces with a flash.
    /// </summary>
    static instans_handler CrushObject(int number)
    {
        // The number runs 1 to 8, matching the object sound names in soundNames such as "3Finish".
        GameObject root = Node("Object" + number, null);
        instans_handler handler = root.AddComponent<instans_handler>();
        handler.NumericSound = number;
        // Only object 2 sets caBoom.
        handler.caBoom = number == 2;
        handler.destroyedScale = new Vector2(40, 40);
        // Only the whole part starts active. The squashed and broken parts are built inactive, and
        // their children become visible once a parent is activated.
        handler.statical = Body(Img("Whole" + number, root.transform));
        handler.destroying = Body(Img("Squash" + number, root.transform, 0, 0, 100, 100, false));
        handler.destroyed = Body(Img("Pieces" + number, root.transform, 0, 0, 100, 100, false));
        Body(Img("PieceA" + number, handler.destroyed, -25, 0, 50, 50));
        Body(Img("PieceB" + number, handler.destroyed, 25, 0, 50, 50));
        // The flash image starts inactive, inside the first broken set.
        destroy_ball flash = handler.destroyed.gameObject.AddComponent<destroy_ball>();
        flash.fxImage = Img("Flash" + number, handler.destroyed, 0, 0, 150, 150, false).gameObject;
        handler.destoyed2 = Body(Img("Pieces2" + number, root.transform, 0, -30, 100, 40, false));
        Body(Img("Crumbs" + number, handler.destoyed2, 0, 0, 100, 20));
        // The handler returned is taken from the object MakeAsset gives back.
        return Engine.MakeAsset(root).GetComponent<instans_handler>();
    }

    static RectTransform Body(Image image)
    {
        Rigidbody2D body = image.gameObject.AddComponent<Rigidbody2D>();
        // Each body is made with physics off and gravityScale 2, so parts stay in place until code
        // turns simulation on.
        body.simulated = false;
        body.gravityScale = 2f;
        return image.rectTransform;
    }

    static CreateButton ShopButton()
    {
        Button button = Btn("ShopItem", null, 0, 0);
        // The shop button is resized from Btn's 120 by 80 to 200 by 200.
        button.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        CreateButton shopItem = button.gameObject.AddComponent<CreateButton>();
        // The lock and the price tag start hidden.
        shopItem.lockObj = Img("Lock", button.transform, 0, 0, 80, 80, false).gameObject;
        shopItem.lockPrice = Node("PriceTag", button.transform, 0, -80, 150, 50, false);
        shopItem.lockPriceText = Txt("PriceText", shopItem.lockPrice.transform);
        return Engine.MakeAsset(button.gameObject).GetComponent<CreateButton>();
    }

    /// <summary>
    /// The parts that every press has: gears, five levels of press, platform and gauge, the gauge
    /// arrow and fill, the object node and the press button.
    /// </summary>
    static T Press<T>(string name, int valuer, instans_handler first, bool horizontal) where T : pressBuster
    {
        // The root matches the GameController node's 1080 by 1400.
        GameObject root = Node(name, null, 0, 0, 1080, 1400);
        T press = root.AddComponent<T>();
        Transform t = root.transform;
        press.ValuerPressKey = valuer;
        press.mechanismObjects = new List<RectTransform> { Img("Gear1", t, -350, 550, 120, 120).rectTransform, Img("Gear2", t, -200, 550, 120, 120).rectTransform };
        press.mechanispSP = Sprites("gear", 120, 120);
        // Press sprites are 80 by 200 for the horizontal press and 200 by 100 for the vertical
        // ones.
        press.pressSP = horizontal ? Sprites("press", 80, 200) : Sprites("press", 200, 100);
        press.platformSP = Sprites("platform", 400, 40);
        press.manometrSp = Sprites("gauge", 150, 150);
        // A horizontal press starts 300 to the left, and a vertical one 300 above the centre.
        RectTransform pressRect = Node("PressRect", t, horizontal ? -300 : 0, horizontal ? 0 : 300).transform as RectTransform;
        press.pressList = Levels("Press", pressRect);
        press.platformList = Levels("Platform", Node("PlatformNode", t, 0, -80).transform);
        press.manomList = Levels("Gauge", Node("GaugeNode", t, 400, 450).transform);
        // Holds the Image of each gauge level, in the same order as manomList.
        press.manomsImage = press.manomList.Select(g => g.GetComponent<Image>()).ToList();

        // These fields are set by name at run time on the concrete type, so a name that T lacks
        // fails with a RuntimeBinderException when the scene builds, not at compile time.
        dynamic parts = press;
        parts.pressRect = pressRect;
        RectTransform arrow = Img("Arrow", t, 400, 450, 10, 70).rectTransform;
        // The gauge arrow starts turned to 260 degrees, with its fill at zero.
        arrow.localEulerAngles = new Vector3(0, 0, 260);
        parts.arrow = arrow;
        Image fill = Img("GaugeFill", t, 400, 350, 150, 20);
        fill.type = Image.Type.Filled;
        fill.fillAmount = 0f;
        parts.filledImage = fill;
        RectTransform node = Node("ObjectNode", t).transform as RectTransform;
        parts.noda_des_obj = node;
        parts.create_point = Node("CreatePoint", node).transform as RectTransform;
        // The stop point sits just left of centre for a horizontal press, or 70 below it for a
        // vertical one.
        parts.StopPoint = Node("StopPoint", t, horizontal ? -10 : 0, horizontal ? 0 : -70, 10, 10).transform as RectTransform;
        parts.StartIC = first;
        parts.waitTimeFromSeconds = 0.02f;
        parts.scaleStepY = 0.1f;
        parts.angleStep = 10f;
        Button button = Btn("PressButton", t, 0, -550);
        // Pointer down and up on the press button are forwarded by PressTrigger to the press root,
        // as the IDwon and IUp messages.
        button.gameObject.AddComponent<PressTrigger>().press = root;
        parts.pressDown = button;
        parts.buttonStartNode = button.gameObject;
        // Only vertical presses get Y travel; Press3000 sets its X travel itself.
        if (!horizontal)
        {
            parts.downerEndedPositionY = 400f;
            parts.downerStepY = 20f;
        }
        return press;
    }

    static press_500_handler Press500(instans_handler first)
    {
        press_500_handler press = Press<press_500_handler>("Press500", 500, first, false);
        press.richag = Img("Lever", press.transform, 250, 0, 30, 200).rectTransform;
        // The lever starts tilted to 30 degrees.
        press.richag.localEulerAngles = new Vector3(0, 0, 30);
        press.handObject = Img("Hand", press.transform, 100, -450, 80, 80).gameObject;
        // nodaObj is the same object as noda_des_obj.
        press.nodaObj = press.noda_des_obj.gameObject;
        // MakeAsset comes last, after the extra parts are under the root.
        Engine.MakeAsset(press.gameObject);
        return press;
    }

    static press_1500_handler Press1500(instans_handler first)
    {
        press_1500_handler press = Press<press_1500_handler>("Press1500", 1500, first, false);
        Engine.MakeAsset(press.gameObject);
        return press;
    }

    static press_3000_handler Press3000(instans_handler first)
    {
        press_3000_handler press = Press<press_3000_handler>("Press3000", 3000, first, true);
        // The second press sits at x = 300, opposite the first press's -300, and gets its own five
        // levels.
        press.pressRect2 = Node("PressRect2", press.transform, 300, 0).transform as RectTransform;
        press.press_2_obj = Levels("SecondPress", press.pressRect2);
        press.downerEndedPositionX = -350f;
        press.downerStepX = 20f;
        Engine.MakeAsset(press.gameObject);
        return press;
    }

    static press_8000_handler Press8000(instans_handler first)
    {
        press_8000_handler press = Press<press_8000_handler>("Press8000", 8000, first, false);
        press.decorRect = Img("Decor", press.transform, 0, 450, 300, 60).rectTransform;
        Engine.MakeAsset(press.gameObject);
        return press;
    }

    static List<Sprite> Sprites(string name, float width, float height)
    {
        // Five sprites, numbered name1 to name5.
        return Enumerable.Range(1, 5).Select(i => new Sprite(name + i, width, height)).ToList();
    }

    static List<GameObject> Levels(string name, Transform parent)
    {
        // Five active child images named like "PressL1" to "PressL5".
        return Enumerable.Range(1, 5).Select(i => Img(name + "L" + i, parent).gameObject).ToList();
    }

    static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 100, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rect = (RectTransform)go.transform;
        // With false, the local values set below are kept as given; a null parent leaves a root
        // object.
        rect.SetParent(parent, false);
        rect.localPosition = new Vector3(x, y);
        rect.sizeDelta = new Vector2(width, height);
        // Activation is set last, so an inactive object is fully sized and placed before it is
        // hidden.
        go.SetActive(active);
        return go;
    }

    static Image Img(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 100, bool active = true)
    {
        Image image = Node(name, parent, x, y, width, height, active).AddComponent<Image>();
        // Each image gets its own sprite with the object's name and size, so Show prints sprite=
        // with the object name.
        image.sprite = new Sprite(name, width, height);
        return image;
    }

    static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick = null)
    {
        // Every button is a 120 by 80 image with a Button added, and the listener is optional.
        Button button = Img(name, parent, x, y, 120, 80).gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Text Txt(string name, Transform parent, float x = 0, float y = 0)
    {
        return Node(name, parent, x, y, 400, 60).AddComponent<Text>();
    }

    static void Label(string name, Transform parent, string key, float x = 0, float y = 0)
    {
        // The label's text is keyed for L18n, not set here.
        Txt(name, parent, x, y).gameObject.AddComponent<L18n>().key = key;
    }
}

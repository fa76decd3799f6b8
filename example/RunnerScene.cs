/*
 * Builds the runner scene in code, setting the values a designer would set in the inspector.
 * BuildRunner creates the managers, then the camera rig, starting platform, player, checkpoint,
 * theme, pools and generators, and the UI screens, and last it cross-links the managers to what
 * was built. The helpers below make pooled prefabs (Piece, Platform, Scenery, Candy, Powerup,
 * Firework) and pools that each hold a spring list and a candy list. Wire and Call reach fields
 * and methods by name through reflection, so the loops can build groups of UI that repeat per
 * kind. Obj, Box, Panel, Label and Btn come from the other part of Scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The candy runner, scene 1: Furry runs right over generated platforms.
    static void BuildRunner()
    {
        // The AudioManager is made first because the player and PowerupManager are handed it
        // below.
        var am = Audio();
        var gm = Obj("GameManager").AddComponent<GameManager>();
        var tm = Obj("ThemeManager").AddComponent<ThemeManager>();
        var pm = Obj("PowerupManager").AddComponent<PowerupManager>();
        var im = Obj("ItemManager").AddComponent<ItemManager>();
        var mm = Obj("MenuManager").AddComponent<MenuManager>();
        var lm = Obj("LevelManager").AddComponent<LevelManager>();

        // The camera trails Furry slowly enough that a long fall reaches the KillBox below it.
        var cam = MainCamera(6.5f);
        var follow = cam.AddComponent<CameraController>();
        // Repeats the orthographic size given to MainCamera.
        follow.cameraSize = 6.5f;
        follow.m_speed = 0.1f;
        cam.AddComponent<CameraShake>();
        // Children of the camera move with it. The generation point stays 20 units ahead and is
        // handed to the PlatformGenerator below.
        var generationPoint = Obj("GenerationPoint", cam, 20, 0);
        Obj("PlatformDestructionPoint", cam, -20, 0);
        // With an orthographic size of 6.5 the view spans 6.5 above and below the camera, so this
        // 400-wide box at -10 sits 3.5 units below the bottom edge of the screen.
        Box("KillBox", cam, 0, -10, 400, 1, tag: "KillBox");

        // A box 30 wide centred on x 0 spans x -15 to 15 on the ground layer, so Furry, placed at
        // x -10, starts above it.
        var start = Box("StartingPlatform", null, 0, -1, 30, 1, layer: GroundLayer).gameObject;
        start.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "StartingPlatform" };

        var furry = Obj("Furry", null, -10, 0.5f, "Player");
        var pc = furry.AddComponent<PlayerController>();
        follow.Player = furry.transform;
        pc.rb2d = furry.AddComponent<Rigidbody2D>();
        // A chained assignment: gravity and the stored normal gravity are both 3.
        pc.rb2d.gravityScale = pc.normalGravity = 3;
        furry.AddComponent<BoxCollider2D>().size = Vector2.one;
        furry.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Furry" };
        pc.anim = furry.AddComponent<Animator>();
        pc.groundCheck = Obj("GroundCheck", furry, 0, -0.5f).transform;
        // 1 << 8 is 256, a mask holding only the ground layer.
        pc.whatIsGround = 1 << GroundLayer;
        // Bubble, Magnet and Wings are panels created inactive, as Panel's default is.
        pc.Bubble = Panel(furry, "Bubble");
        pc.Magnet = Panel(furry, "Magnet");
        pc.MagnetSphere = pc.Magnet.AddComponent<CircleCollider2D>();
        pc.MagnetSphere.radius = 4;
        pc.MagnetSphere.isTrigger = true;
        pc.Wings = Panel(furry, "Wings");
        pc.wingsAnim = pc.Wings.AddComponent<Animator>();
        // Start, current and base speed all begin at 8, below the cap of 20.
        pc.startSpeed = pc.moveSpeed = pc.baseSpeed = 8;
        pc.maxSpeed = 20;
        pc.jumpForce = 15;
        pc.speedMultiplier = 1.1f;
        pc.speedIncreaseMilestone = 100;
        pc.acceleration = 1.5f;
        pc.deceleration = 0.5f;
        pc.WingGravity = 0.5f;
        pc.wingSpeed = 1.2f;
        pc.pm = pm;
        pc.im = im;
        pc.am = am;

        // A 1 by 3 trigger at x -4, with its light one unit above it.
        var checkpoint = Box("Checkpoint", null, -4, 1, 1, 3, true).gameObject;
        var checkpointLight = Obj("CheckpointLight", checkpoint, 0, 1);
        checkpointLight.AddComponent<Light>();
        checkpoint.AddComponent<Checkpoint>().theLight = checkpointLight;

        // Each theme slot is an array holding one renderer, named after the slot.
        tm.sky = new[] { Add<SpriteRenderer>(tm.gameObject, "Sky") };
        tm.Clouds = new[] { Add<SpriteRenderer>(tm.gameObject, "Clouds") };
        tm.grass = new[] { Add<SpriteRenderer>(tm.gameObject, "Grass") };
        tm.ground = new[] { Add<SpriteRenderer>(tm.gameObject, "Ground") };
        tm.startingPlatforms = new[] { start };
        tm.SpringPlatform = new Sprite { name = "SpringPlatform" };
        tm.CandyPlatform = new Sprite { name = "CandyPlatform" };
        tm.furryColor = Color.white;
        tm.SpringSkyColor = new Color(0.5f, 0.8f, 1f);
        tm.SpringCloudColor = Color.white;
        tm.SpringGrassColor = new Color(0.3f, 0.8f, 0.3f);
        tm.SpringGroundColor = new Color(0.5f, 0.35f, 0.2f);
        tm.CandySkyColor = new Color(1f, 0.75f, 0.85f);
        tm.CandyCloudColor = new Color(1f, 0.9f, 0.95f);
        tm.CandyGrassColor = new Color(0.9f, 0.4f, 0.7f);
        tm.CandyGroundColor = new Color(0.6f, 0.3f, 0.5f);
        tm.currentTheme = tm.defaultTheme = 1;

        // Pools hold the spring prefabs under their plain names and the candy ones prefixed "Candy".
        ObjectPooling Themed(string name, Func<string, GameObject[]> make) =>
            Pool(name, new List<GameObject>(make("")), new List<GameObject>(make("Candy")));
        var platformPool = Themed("PlatformPool", p => new[] {
            Platform(p + "LargePlatform", "LargePlatform", 12),
            Platform(p + "MediumPlatform", "MediumPlatform", 8),
            Platform(p + "SmallPlatform", "SmallPlatform", 4) });
        // Scenery is not themed by prefix: 3 spring pieces against 7 candy ones, while
        // pooledAmount follows the spring count of 3.
        var sceneryPool = Pool("SceneryPool", Scenery("Tree", "Bush", "Flower"),
            Scenery("Waffle", "HillCane", "GummyWorm", "CandyCane", "Heart", "Cupcake", "Lollipop"));
        // Spikes are a solid 1 by 1 box, not a trigger.
        var spikePool = Themed("SpikePool", p => new[] { Host.Prefab(Piece(p + "Spike", "Spikes", 1, 1, false)) });
        var jellyPool = Themed("JellyPool", p => new[] { Candy(p + "Jelly", "Jelly", 3, "Yellow", false) });
        // Each lambda sets the flags and times on that powerup's Powerups component.
        var powerupPool = Themed("PowerupPool", p => new[] {
            Powerup(p + "Boost", u => { u.isBoost = true; u.boostTime = 3; }),
            Powerup(p + "Slow", u => { u.isSlow = true; u.decreaseTime = 3; }),
            Powerup(p + "MagnetPowerup", u => u.isMagnet = true) });
        var bubblePool = Themed("BubblePool", p => new[] { Powerup(p + "BubblePowerup", u => u.isBubble = true) });

        var fm = Obj("FireworkManager").AddComponent<FireworkManager>();
        // Four colours, each with a large and a small firework, give 8 prefabs. Their tags are the
        // same colours that Candy uses as tags.
        foreach (var colour in new[] { "Red", "Green", "Blue", "Yellow" })
        {
            fm.LargeFireworks.Add(Firework("Large" + colour + "Firework", colour));
            fm.SmallFireworks.Add(Firework("Small" + colour + "Firework", colour));
        }

        var cg = Obj("CandyGenerator").AddComponent<CandyGenerator>();
        // Candy values run 1, 2, 5, 10, 20, 50 and 100. The seven weights set below (40, 25, 15,
        // 10, 5, 3, 2) add up to 100.
        cg.jellyBeans.Add(Candy("JellyBean", "Bean", 1, "Red", false));
        cg.Mints.Add(Candy("Mint", "Mint", 2, "Green", false));
        cg.Gumballs.Add(Candy("GumBall", "GumBall", 5, "Blue", false));
        cg.BigJellies.Add(Candy("BigJelly", "BigJelly", 10, "Yellow", true));
        cg.Lollipops.Add(Candy("LollipopCandy", "Lollipop", 20, "Red", true));
        cg.WrappedCandies.Add(Candy("WrappedCandy", "WrappedCandy", 50, "Blue", true));
        cg.ShinyWrappedCandies.Add(Candy("ShinyWrappedCandy", "ShinyWrappedCandy", 100, "Green", true));
        cg.jellyBeanWeight = 40;
        cg.mintWeight = 25;
        cg.gumballWeight = 15;
        cg.bigJellyWeight = 10;
        cg.LollipopWeight = 5;
        cg.WrappedCandyWeight = 3;
        cg.ShinyWrappedCandyWeight = 2;
        cg.distanceBetweenCandy = 1.5f;
        cg.bubblePool = bubblePool;
        cg.bubbleChance = 10;

        // Gaps of 2 to 4 and steps of at most 1.5 up: one jump clears them at the start speed.
        var pg = Obj("PlatformGenerator", null, 0, -1).AddComponent<PlatformGenerator>();
        // The generator is given the starting platform object.
        pg.thePlatform = start;
        pg.generationPoint = generationPoint.transform;
        // A fixed point at y 2 handed to the generator as its maximum height point.
        pg.maxHeightPoint = Obj("MaxHeightPoint", null, 0, 2).transform;
        pg.distanceBetweenMin = 2;
        pg.distanceBetweenMax = 4;
        pg.maxHeightChange = 1.5f;
        pg.minSceneryItems = 0;
        pg.maxSceneryItems = 3;
        pg.cg = cg;
        pg.randomCoinThreshold = 40;
        pg.objectPool = platformPool;
        pg.sceneryPool = sceneryPool;
        pg.spikePool = spikePool;
        pg.randomSpikeThreshold = 15;
        pg.jellyPool = jellyPool;
        pg.powerupPool = powerupPool;
        pg.powerupHeight = 3;
        pg.randomPowerupThreshold = 10;

        var entry = Obj("LeaderboardEntry");
        var le = entry.AddComponent<LeaderboardEntry>();
        le.rankText = Label(entry, "RankText");
        le.usernameText = Label(entry, "UserNameText");
        le.scoreText = Label(entry, "EntryScoreText");
        // The spring list holds a prefab made from the entry, and the candy list holds the live
        // entry itself.
        var lbPool = Pool("LeaderboardPool", new List<GameObject> { Host.Prefab(entry) }, new List<GameObject> { entry });

        im.gm = gm;
        im.BubbleItemCost = 500;
        im.WingsItemCost = 750;
        im.MagnetItemCost = 1000;
        pm.am = am;
        mm.gm = gm;
        mm.im = im;

        // The screens. Fields named after a kind are wired by name, as the inspector would be.
        var ui = Obj("Canvas");
        // Only the start screen and the items tab are created active; every other panel starts
        // hidden.
        var startScreen = Panel(ui, "StartScreen", true);
        Btn(startScreen, "PlayGameButton", gm.PlayGame);
        // With an empty prefix the start screen gets Shop, Leaderboard and Options but no Totals
        // or Quit.
        MenuButtons(startScreen, "", mm);

        var hud = Panel(ui, "GameUI");
        gm.scoreText = Label(hud, "ScoreText", "0");
        Btn(hud, "PauseButton", mm.PauseGame);
        Btn(hud, "RespawnButton", lm.RespawnPlayer);
        var frc = Add<FrameRateCounter>(hud, "FrameRateCounter");
        frc.FrameRateText = Label(frc.gameObject, "FrameRateText");
        pm.bubbleImage = Add<Image>(hud, "BubbleImage");
        var tracker = Add<CandyTracker>(hud, "CandyTracker");
        tracker.gm = gm;
        // For each kind, the tracker fields named kind + "Counter", kind + "Count" and kind +
        // "Image" are set by name. A field name the tracker lacks makes Wire throw while the scene
        // is being built.
        foreach (var kind in new[] { "JellyBean", "Mint", "Jelly", "Gumball", "BigJelly", "Lollipop", "WrappedCandy", "ShinyWrappedCandy" })
        {
            var counter = Panel(tracker.gameObject, kind + "Counter");
            Wire(tracker, kind + "Counter", counter);
            // Counts start at "x0".
            Wire(tracker, kind + "Count", Label(counter, kind + "Count", "x0"));
            Wire(tracker, kind + "Image", Add<Image>(counter, kind + "Image"));
        }

        // A chained assignment stores the panel in MenuManager and in a local for the buttons
        // below.
        var pause = mm.pauseMenu = Panel(ui, "PauseMenu");
        Btn(pause, "ResumeButton", mm.ResumeGame);
        Btn(pause, "RestartButton", mm.ReplayGame);
        MenuButtons(pause, "Pause", mm);
        Btn(pause, "ExitButton", lm.Quit);

        var gameOver = mm.gameOverMenu = Panel(ui, "GameOverMenu");
        Btn(gameOver, "ReplayButton", mm.ReplayGame);
        MenuButtons(gameOver, "GameOver", mm);

        var options = mm.optionsMenu = Panel(ui, "OptionsMenu");
        // The theme buttons only raise flags on ThemeManager.
        Btn(options, "SpringThemeButton", () => tm.setSpringTheme = true);
        Btn(options, "CandyThemeButton", () => tm.setCandyTheme = true);
        Btn(options, "FrameRateButton", () => frc.ShowFrameCount = !frc.ShowFrameCount);
        Btn(options, "OptionsBackButton", mm.HideOptionsMenu);

        mm.totalsMenu = Panel(ui, "TotalsMenu");
        Btn(mm.totalsMenu, "TotalsBackButton", mm.HideOptionsMenu);

        var shop = mm.shopMenu = Panel(ui, "ShopMenu");
        mm.ShopText = Label(shop, "ShopText", "Items");
        im.coinText = Label(shop, "CoinText", "0");
        mm.itemsButton = SpriteBtn(shop, "ItemsTabButton", mm.ShowItemsMenu);
        mm.upgradesButton = SpriteBtn(shop, "UpgradesTabButton", mm.ShowUpgradesMenu);
        mm.ItemsText = Label(shop, "ItemsText", "Items").gameObject;
        mm.UpgradesText = Label(shop, "UpgradesText", "Upgrades").gameObject;
        // UpgradesText is hidden and itemsMenu is active, so the shop opens on the Items tab.
        mm.UpgradesText.SetActive(false);
        mm.itemsMenu = Panel(shop, "ItemsMenu", true);
        mm.upgradesMenu = Panel(shop, "UpgradesMenu");
        foreach (var kind in new[] { "Bubble", "Magnet", "Wings" })
        {
            var lower = kind.ToLowerInvariant();
            // For "Magnet": BuyMagnetButton calls im.BuyMagnet and is stored in
            // im.magnetPurchaseItemButton. The lowercase kind matches the field's spelling.
            Wire(im, lower + "PurchaseItemButton", SpriteBtn(mm.itemsMenu, "Buy" + kind + "Button", Call(im, "Buy" + kind)));
            Wire(im, kind + "ItemPriceText", Label(mm.itemsMenu, kind + "ItemPriceText"));
            Wire(im, kind + "ItemLevelText", Label(mm.itemsMenu, kind + "ItemLevelText"));
            // The info button for "Magnet" calls mm.ShowMagnetInfo.
            Btn(mm.itemsMenu, kind + "InfoButton", Call(mm, "Show" + kind + "Info"));
            Wire(im, lower + "PurchaseUpgradeButton", SpriteBtn(mm.upgradesMenu, "Upgrade" + kind + "Button", Call(im, "Upgrade" + kind)));
            Wire(im, kind + "UpgradePriceText", Label(mm.upgradesMenu, kind + "UpgradePriceText"));
            Wire(im, kind + "UpgradeLevelText", Label(mm.upgradesMenu, kind + "UpgradeLevelText"));
        }
        mm.infoBox = Panel(shop, "InfoBox");
        mm.infoBoxText = Label(mm.infoBox, "InfoBoxText");
        // The label is a child of the info box button, which Btn returns.
        mm.infoBoxButtonText = Label(Btn(mm.infoBox, "InfoBoxButton", mm.HideInfoBox).gameObject, "InfoBoxButtonText");
        Btn(shop, "ShopBackButton", mm.HideShopMenu);

        mm.LeaderboardMenu = Panel(ui, "LeaderboardMenu");
        Btn(mm.LeaderboardMenu, "LeaderboardBackButton", mm.HideLeaderboard);

        // The start screen is shared by MenuManager and GameManager.
        mm.startScreen = gm.startScreen = startScreen;
        mm.CandyTracker = tracker.gameObject;
        gm.gameOverMenu = gameOver;
        gm.gameUI = hud;
        gm.fireworkPool = fm;
        gm.LeaderboardPool = lbPool;
        gm.player = pc;
        gm.im = im;
        gm.candyTracker = tracker;
        gm.candyGenerator = cg;
        gm.platformGenerator = pg;
    }

    static void MenuButtons(GameObject panel, string prefix, MenuManager mm)
    {
        Btn(panel, prefix + "ShopButton", mm.ShowShopMenu);
        Btn(panel, prefix + "LeaderboardButton", mm.ShowLeaderboardMenu);
        Btn(panel, prefix + "OptionsButton", mm.ShowOptionsMenu);
        // Only the pause and game-over screens, which pass a prefix, also get Totals and Quit
        // buttons.
        if (prefix == "")
            return;
        Btn(panel, prefix + "TotalsButton", mm.ShowTotalsMenu);
        Btn(panel, prefix + "QuitButton", mm.QuitGame);
    }

    // What the inspector does for a field of the given name.
    static void Wire(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

    /// <summary>
    /// Binds the named instance method as a parameterless Action; a missing name or a mismatched
    /// signature throws ArgumentException.
    /// </summary>
    static Action Call(object target, string method) => (Action)Delegate.CreateDelegate(typeof(Action), target, method);

    // A shop button whose Image ButtonSpriteChanger swaps between two sprites.
    static Button SpriteBtn(GameObject parent, string name, Action onClick)
    {
        // The normal sprite is the one Btn just put on the button's Image, named after the button;
        // the pressed one adds "Pressed" to that name.
        var b = Btn(parent, name, onClick);
        var changer = b.gameObject.AddComponent<ButtonSpriteChanger>();
        changer.normalSprite = b.GetComponent<Image>().sprite;
        changer.pressedSprite = new Sprite { name = name + "Pressed" };
        return b;
    }

    /// <summary>
    /// pooledAmount is the spring list's count; the candy list may be longer or shorter.
    /// </summary>
    static ObjectPooling Pool(string name, List<GameObject> spring, List<GameObject> candy)
    {
        var pool = Obj(name).AddComponent<ObjectPooling>();
        pool.springObjects = spring;
        pool.candyObjects = candy;
        pool.pooledAmount = spring.Count;
        return pool;
    }

    // A pooled piece: a w x h box (none when w is 0) with a sprite, switched off once behind.
    static GameObject Piece(string name, string tag, float w, float h, bool trigger = true, int layer = 0)
    {
        var go = Obj(name, null, 0, 0, tag, layer);
        // A width of 0 means no collider, which is how scenery is made.
        if (w > 0)
        {
            var c = go.AddComponent<BoxCollider2D>();
            c.size = new Vector2(w, h);
            c.isTrigger = trigger;
        }
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        // Every pooled piece gets a PlatformDestroyer.
        go.AddComponent<PlatformDestroyer>();
        return go;
    }

    /// <summary>
    /// Platforms are solid, 1 high, and on the ground layer, so the player's whatIsGround mask of
    /// 256 includes them.
    /// </summary>
    static GameObject Platform(string name, string tag, float width) => Host.Prefab(Piece(name, tag, width, 1, false, GroundLayer));

    static List<GameObject> Scenery(params string[] tags)
    {
        var list = new List<GameObject>();
        foreach (var tag in tags)
            list.Add(Host.Prefab(Piece(tag + "Scenery", tag, 0, 0)));
        return list;
    }

    // Candy whose tag is its firework colour.
    static GameObject Candy(string name, string type, int value, string colour, bool large)
    {
        // Candy is a 0.8 by 0.8 trigger, and its tag is its firework colour.
        var go = Piece(name, colour, 0.8f, 0.8f);
        var pickup = go.AddComponent<CandyPickup>();
        pickup.CandyType = type;
        pickup.value = value;
        pickup.HasLargeFirework = large;
        // Every candy carries a CandyMagnetScript as well as its pickup.
        go.AddComponent<CandyMagnetScript>();
        return Host.Prefab(go);
    }

    static GameObject Powerup(string name, Action<Powerups> set)
    {
        // Each powerup is a 1 by 1 trigger tagged "Powerup".
        var go = Piece(name, "Powerup", 1, 1);
        set(go.AddComponent<Powerups>());
        return Host.Prefab(go);
    }

    static GameObject Firework(string name, string colour)
    {
        // Fireworks are tagged with their colour, the same tag as the candy of that colour.
        var go = Obj(name, null, 0, 0, colour);
        go.AddComponent<Animator>();
        go.AddComponent<ParticleSystem>();
        go.AddComponent<Fireworks>();
        return Host.Prefab(go);
    }
}

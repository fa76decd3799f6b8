/*
 * Registers the game's scenes by number and name, each with a builder method, and registers one
 * audio clip as a resource. The builders create every object in code and set the fields a designer
 * would set. They share the small helpers here: Obj places a named object, and Add, Panel, Label,
 * Btn, Box, MainCamera and Audio build on it. BuildMainMenu makes the sign-in screen.
 * BuildPlatformer serves three scenes and branches on the active scene's name. BuildRunner lives
 * in the other part of this class.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes, built in code with the values a designer sets in the inspector. Art is blank: a
/// named Sprite, an empty AudioClip.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Layer 8 is ground; masks are built as 1 &lt;&lt; 8, which is 256.
    /// </summary>
    const int GroundLayer = 8;

    public static void Register()
    {
        // Program loads scene "0" when no argument is given, so the main menu is the default
        // start.
        SceneManager.Register(0, "MainMenu", BuildMainMenu);
        SceneManager.Register(1, "Runner", BuildRunner);
        // One builder serves three scenes and reads the active scene's name to tell them apart.
        SceneManager.Register(2, "Game", BuildPlatformer);
        SceneManager.Register(3, "Dusk", BuildPlatformer);
        SceneManager.Register(4, "SkyClouds", BuildPlatformer);
        // The Pay scene holds a single object with a Pay component.
        SceneManager.Register(5, "Pay", () => Obj("Pay").AddComponent<Facebook.Unity.Example.Pay>());
        // Registered so a Resources lookup of "FX_Chord_echo" finds a clip.
        Resources.Register("FX_Chord_echo", new AudioClip { name = "FX_Chord_echo" });
    }

    // A new object at (x, y), under parent when one is given.
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null, int layer = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        // The tag is set only when given, so other objects keep the default tag.
        if (tag != null)
            go.tag = tag;
        go.layer = layer;
        return go;
    }

    static T Add<T>(GameObject parent, string name) where T : Component => Obj(name, parent).AddComponent<T>();

    static GameObject Panel(GameObject parent, string name, bool active = false)
    {
        var go = Obj(name, parent);
        // Panels start inactive unless active is passed, which keeps most screens hidden until
        // shown.
        go.SetActive(active);
        return go;
    }

    static Text Label(GameObject parent, string name, string text = "")
    {
        var t = Add<Text>(parent, name);
        t.text = text;
        return t;
    }

    static Button Btn(GameObject parent, string name, Action onClick)
    {
        var b = Add<Button>(parent, name);
        // Every button gets an Image whose sprite is named after the button; SpriteBtn reads it
        // back as the normal sprite.
        b.gameObject.AddComponent<Image>().sprite = new Sprite { name = name };
        // A null onClick lets the caller add a listener that needs the button itself, as the start
        // button below does.
        if (onClick != null)
            b.onClick.AddListener(onClick);
        return b;
    }

    // A box collider of w x h on a new object; solid unless trigger.
    static BoxCollider2D Box(string name, GameObject parent, float x, float y, float w, float h, bool trigger = false, string tag = null, int layer = 0)
    {
        var c = Obj(name, parent, x, y, tag, layer).AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return c;
    }

    static GameObject MainCamera(float size)
    {
        var cam = Obj("Main Camera", null, 0, 0, "MainCamera");
        // The world position is set to z -10, overriding the origin set by Obj, so the camera sits
        // in front of objects at z 0.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>().orthographicSize = size;
        return cam;
    }

    // An object named "AudioManager" (FlyController finds it by name) with one source a sound.
    static AudioManager Audio()
    {
        var am = Obj("AudioManager").AddComponent<AudioManager>();
        // Each sound is its own AudioSource on a child of the AudioManager, with an empty clip
        // named after it.
        AudioSource S(string name)
        {
            var s = Add<AudioSource>(am.gameObject, name);
            s.clip = new AudioClip { name = name };
            return s;
        }
        am.jumpSound = S("JumpSound");
        am.coinSound = S("CoinSound");
        am.deathSound = S("DeathSound");
        am.hurtSound = S("HurtSound");
        am.awwSound = S("AwwSound");
        am.bubbleCollectSound = S("BubbleCollectSound");
        am.bubbleLoseSound = S("BubbleLoseSound");
        return am;
    }

    static void BuildMainMenu()
    {
        // Orthographic size 5, the same size BuildPlatformer uses.
        MainCamera(5);
        // The menu starts first, so it hears the service become available.
        var mm = Obj("MainMenu").AddComponent<MainMenu>();
        Obj("GameSparks").AddComponent<GameSparksUnity>();
        var ui = Obj("Canvas");
        // One field serves as both the name to check and the name to sign in with.
        mm.usernameField = mm.usernameInput = Add<InputField>(ui, "UsernameField");
        // Every edit to the username field calls CheckUserName.
        mm.usernameInput.onValueChanged.AddListener(text => mm.CheckUserName());
        mm.passwordInput = Add<InputField>(ui, "PasswordField");
        mm.usernameDisplay = Label(ui, "UsernameDisplay");
        mm.connectionInfo = Label(ui, "ConnectionInfo");
        var play = Btn(ui, "PlayButton", mm.UserAuthentication_Bttn);
        // The play button starts disabled.
        play.interactable = false;
        mm.playButton = play.gameObject;
        Btn(ui, "GuestButton", mm.DeviceAuthentication_bttn);
        Btn(ui, "FacebookButton", mm.FacebookConnect_bttn);
        // Login is a coroutine, so it is started on the menu rather than called directly.
        Btn(ui, "LoginButton", () => mm.StartCoroutine(mm.Login()));
        Btn(ui, "ExitButton", mm.ExitGame);
        // The start button sits at the screen's centre, where ButtonController's raycast finds it.
        var start = Btn(ui, "StartButton", null);
        // The listener is bound to the StartBtnClick component added to this same button.
        start.onClick.AddListener(start.gameObject.AddComponent<StartBtnClick>().LoadGame);
        // A 3 by 1 collider gives the raycast something to hit.
        start.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
        start.gameObject.AddComponent<Animator>();
        start.gameObject.AddComponent<ButtonController>().customSkin = new GUISkin();
    }

    // "Game", "Dusk" and "SkyClouds": the older platformer levels.
    static void BuildPlatformer()
    {
        // The name picks the level trigger below: "Game", "Dusk" or "SkyClouds".
        var level = SceneManager.GetActiveScene().name;
        var cam = MainCamera(5);
        var am = Audio();
        var hud = Obj("Canvas");
        // Ground 60 wide centred at x 0, spanning x -30 to 30 on the ground layer.
        Box("Ground", null, 0, -1, 60, 1, layer: GroundLayer);

        var player = Obj("Player", null, 0, 0.5f, "Player");
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.AddComponent<BoxCollider2D>().size = Vector2.one;
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Player" };
        var pc = player.AddComponent<PlayerPlatformerController>();
        pc.groundCheck = Obj("GroundCheck", player, 0, -0.5f).transform;
        // 256, the same ground mask as the runner player.
        pc.whatIsGround = 1 << GroundLayer;
        pc.jumpTakeOffSpeed = 7;
        pc.maxSpeed = 6;
        var shoot = player.AddComponent<PlayerShoot>();
        shoot.shootParticle = Add<ParticleSystem>(player, "ShootParticle");
        shoot.AS = player.AddComponent<AudioSource>();
        player.AddComponent<PlayerHealth>().healthText = Label(hud, "HealthText");
        var follow = cam.AddComponent<CameraController>();
        follow.Player = player.transform;
        follow.cameraSize = 5;

        var fly = Obj("Fly");
        fly.AddComponent<Rigidbody2D>().gravityScale = 0;
        var flyCollider = fly.AddComponent<CircleCollider2D>();
        flyCollider.radius = 0.3f;
        flyCollider.isTrigger = true;
        fly.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Fly" };
        fly.AddComponent<FlyController>();
        // The fly is passed through Host.Prefab and also handed to EnemyHealth below.
        Host.Prefab(fly);

        // The enemy stands 8 units right of the player, with its own ground check and the player
        // as its target.
        var enemy = Box("Enemy", null, 8, 0.5f, 1, 1).gameObject;
        enemy.AddComponent<Rigidbody2D>();
        var ec = enemy.AddComponent<EnemyController>();
        ec.groundCheck = Obj("EnemyGroundCheck", enemy, 0, -0.5f).transform;
        ec.whatIsGround = 1 << GroundLayer;
        ec.anim = enemy.AddComponent<Animator>();
        ec.Player = player;
        var eh = enemy.AddComponent<EnemyHealth>();
        eh.am = am;
        eh.fly = fly;

        Box("Collectible", null, 3, 0.5f, 1, 1, true).gameObject.AddComponent<CollectHandler>();
        Label(hud, "ScoreText").gameObject.AddComponent<ScoreManager>();
        var mushroom = Box("Mushroom", null, -3, 0.5f, 1, 1, true).gameObject;
        mushroom.AddComponent<Animator>();
        mushroom.AddComponent<MuShCOllider>();
        var seed = Box("Seed", null, -5, 0.5f, 1, 1, true).gameObject;
        seed.AddComponent<Animator>();
        seed.AddComponent<Seed_collider>();
        // SkyClouds gets no level trigger; Game gets LvlChange_Sky_Forest and Dusk gets
        // LvlChange_DusktoSky.
        if (level != "SkyClouds")
        {
            var trigger = Box("LevelTrigger", null, -9, 1, 1, 3, true).gameObject;
            if (level == "Game")
                trigger.AddComponent<LvlChange_Sky_Forest>();
            else
                trigger.AddComponent<LvlChange_DusktoSky>();
        }
        // A loose block resting on the ground; dropped from high up it breaks on landing.
        var block = Box("LooseBlock", null, 12, 0, 1, 1).gameObject;
        // Gravity 3 pulls the block down like the runner player.
        block.AddComponent<Rigidbody2D>().gravityScale = 3;
        block.AddComponent<HitVelDetection>();

        var cloud = Obj("Cloud", null, 0, 4);
        cloud.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Cloud" };
        cloud.AddComponent<DestroyCloud>();
        // Registered under "Prefabs/Cloud" so a Resources lookup by that path finds the cloud.
        Resources.Register("Prefabs/Cloud", Host.Prefab(cloud));
        Obj("CloudSpawner").AddComponent<Instantiation>();
    }
}

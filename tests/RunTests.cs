/*
 * Exercises the Runner scene's endless-runner play and the Game scene's platformer levels. Each
 * test loads a scene with Play.Load, feeds text commands to Play.Run (frames, clicks, mouse, axis,
 * key and set), then asserts on components reached through Play.Find or GameObject.Find. Start
 * builds the common runner opening: a fresh load, then Quiet and optionally Flat, two frames, the
 * test's own lines, and finally the Play click with 30 frames. Every test reloads its scene, so no
 * state carries from one test to the next.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The runner's play and the platformer levels.</summary>
public class RunTests
{
    // No spikes, power-ups or candy rows spawn ahead unless a test places them.
    static readonly string[] Quiet = { "set PlatformGenerator.randomSpikeThreshold 0",
        "set PlatformGenerator.randomPowerupThreshold 0", "set PlatformGenerator.randomCoinThreshold 0" };
    // Platforms edge to edge at one height: Furry never falls.
    static readonly string[] Flat = { "set PlatformGenerator.distanceBetweenMin 0",
        "set PlatformGenerator.distanceBetweenMax 0", "set PlatformGenerator.maxHeightChange 0" };

    // Runs commands that print nothing (a mistyped one prints its error).
    static void Do(params string[] lines) => Assert.Equal("", Play.Run(lines));

    // The runner after Play, Furry on the starting platform. Quiet (and Flat) hold from the first frame;
    // the lines run after the scene's Start, before Play.
    static void Start(bool flat, params string[] before)
    {
        Play.Load("Runner");
        Do(Quiet);
        // An empty array keeps the call uniform: Play.Run over no lines concatenates to "", which
        // Do accepts.
        Do(flat ? Flat : new string[0]);
        // Running the caller's lines after these frames lets values such as GameManager.coins 42
        // take effect after the scene's startup code has run.
        Do("frames 2");
        Do(before);
        Do("click PlayGameButton", "frames 30");
    }

    /// <summary>
    /// Each property searches the scene again on every read, so a value never outlives the scene it
    /// came from.
    /// </summary>
    static GameManager Gm => Play.Find<GameManager>();
    static PlayerController Pc => Play.Find<PlayerController>();
    static AudioManager Am => Play.Find<AudioManager>();
    static CandyGenerator Cg => Play.Find<CandyGenerator>();
    static PlatformGenerator Pg => Play.Find<PlatformGenerator>();
    static Transform Furry => GameObject.Find("Furry").transform;

    // Puts a pooled object dx ahead of Furry and dy above, and switches it on.
    static GameObject Ahead(GameObject o, float dx = 2, float dy = 0)
    {
        // Offsets are in world units: the default dx of 2 with dy 0 puts the object on Furry's
        // path, where the run carries Furry into it within the next frames.
        o.transform.position = Furry.position + new Vector3(dx, dy, 0);
        o.SetActive(true);
        return o;
    }

    /// <summary>
    /// Skips members already in play; First throws if every member with that name prefix is active
    /// or none exists.
    /// </summary>
    static GameObject Pooled(ObjectPooling pool, string name) =>
        pool.pooledobjects.First(o => o.name.StartsWith(name) && !o.activeSelf);

    static GameObject Spike() => Pg.spikePool.GetPooledObject();

    [Fact]
    public void ARunJumpsTwiceAndEndsOnTheKillBoxWithCoinsSaved()
    {
        // Starting at 42 coins lets the final check prove the saved count builds on the starting
        // coins.
        Start(false, "set GameManager.coins 42");
        Assert.True(Gm.GameStart);
        Assert.False(Gm.startScreen.activeSelf);
        Assert.True(Gm.gameUI.activeSelf);
        var furry = Furry;
        float x = furry.position.x;
        Do("mouse 0 down", "frames 10");
        Assert.True(furry.position.x > x && furry.position.y > 1 && Pc.rb2d.velocity.y > 0);
        // Released and clicked again in the air: the double jump.
        Do("mouse 0 up", "mouse 0 down", "frames 1");
        // The velocity is read one frame after the second click.
        Assert.Equal(15, Pc.rb2d.velocity.y);
        // A third click without wings does nothing.
        Do("mouse 0 up", "mouse 0 down", "frames 1", "mouse 0 up");
        // Two jump sounds for three clicks, the jump and the double jump, confirm that the third
        // click was ignored.
        Assert.Equal(2, Am.jumpSound.playCount);

        // Without Flat, the gaps and height changes give Furry room to miss a platform within
        // these 400 frames.
        Do("frames 400");
        Assert.True(Gm.IsGameOver);
        Assert.True(Gm.gameOverMenu.activeSelf);
        Assert.True(furry.position.y < -5);
        Assert.True(Gm.coins >= 42);
        PlayerPrefs.FilePath = PlayerPrefs.FilePath; // read back from the file
        // Coins are saved as a string in invariant-culture format, so the file is parsed the same
        // way in any locale.
        Assert.Equal(Gm.coins, double.Parse(PlayerPrefs.GetString("coins"), CultureInfo.InvariantCulture));
    }

    // Furry is out of play from the game over to the replay, which starts afresh.
    [Fact]
    public void OneFallGivesOneGameOverAndTheReplayRunsAtTheStartSpeed()
    {
        Start(false);
        var am = Am;
        // Past the first milestone, then down onto the KillBox.
        Do("set Furry.transform.position 101,5", "frames 400");
        Assert.True(Gm.IsGameOver);
        // A single death sound after 400 frames out of play shows the fall raised only one game
        // over.
        Assert.Equal(1, am.deathSound.playCount);
        // A bubble bought at the game over is for the next run.
        Do("set GameManager.coins 500", "click GameOverShopButton", "click BuyBubbleButton", "click ShopBackButton");
        Do("click ReplayButton", "frames 30");
        // Reaching x 101 had raised the speed above 8, so 8 here shows the replay starts from the
        // base speed.
        Assert.Equal(8, Pc.moveSpeed);
        Assert.True(Pc.Bubble.activeSelf);
    }

    [Fact]
    public void AReplayAfterALongRunLaysNewPlatformsAhead()
    {
        Start(true);
        var am = Am;
        // x 70 stays short of the first milestone at 100, so the replay check is not mixed with a
        // speed change.
        Do("set Furry.transform.position 70,1", "frames 30");
        Ahead(Spike());
        Do("frames 20");
        Assert.True(Gm.IsGameOver);
        // 360 frames at 60 per second is 6 s, about 48 units at speed 8. Passing x 30 means the
        // replay laid platforms ahead of Furry instead of leaving a gap.
        Do("click ReplayButton", "frames 360");
        Assert.True(Furry.position.x > 30);
        Assert.False(Gm.IsGameOver);
        // The count is still 1 after both runs, so the replay has not died.
        Assert.Equal(1, am.deathSound.playCount);
    }

    [Fact]
    public void ARestartFromPauseStartsAtTheStartSpeed()
    {
        Start(true);
        Do("set Furry.transform.position 101,5", "frames 40");
        // The base speed after the first milestone is 8 × 1.1 = 8.8, compared to three decimal
        // places.
        Assert.Equal(8.8f, Pc.baseSpeed, 3);
        Do("click PauseButton", "click RestartButton", "frames 30");
        Assert.Equal(8, Pc.moveSpeed);
        // Both the current and the base speed must fall back to 8.
        Assert.Equal(8, Pc.baseSpeed);
    }

    [Fact]
    public void CandyAddsScoreShowsItsCounterAndPlaysItsFirework()
    {
        Start(false);
        Ahead(Cg.GetRandomBigJelly());
        Ahead(Cg.GetRandomJellyBean(), 3);
        var screen = Play.Run("frames 20", "screen");
        // Both candies' values together give 11, shown on screen and in GameManager.coins.
        Assert.Contains("ScoreText: 11", screen);
        Assert.Equal(11, Gm.coins);
        Assert.Contains("BigJellyCount: x1", screen);
        Assert.Contains("JellyBeanCount: x1", screen);
        // No mint was collected, so its counter line does not appear on the screen.
        Assert.DoesNotContain("MintCount", screen);
        // The large firework for a big jelly, the small one for a bean, each of the candy's colour.
        Assert.Equal("LargeYellowFirework(Clone) SmallRedFirework(Clone)",
            string.Join(" ", UnityEngine.Object.FindObjectsOfType<Fireworks>().Select(f => f.name).OrderBy(n => n)));
        Assert.Equal(2, Am.coinSound.playCount);
    }

    [Fact]
    public void ABubbleAtLevelOneAbsorbsTwoSpikesAndTheThirdEndsTheRun()
    {
        // Level 1 lets the bubble take two hits before it is used up.
        Start(false, "set ItemManager.hasBubble true", "set ItemManager.bubbleLevel 1");
        var im = Play.Find<ItemManager>();
        Assert.True(Pc.Bubble.activeSelf);
        // The loop index doubles as the expected count of bubble-lose sounds.
        for (int i = 1; i <= 2; i++)
        {
            var spike = Ahead(Spike());
            Do("frames 20");
            Assert.False(spike.activeSelf);
            Assert.False(Gm.IsGameOver);
            Assert.Equal(i, Am.bubbleLoseSound.playCount);
        }
        Assert.False(im.hasBubble);
        Assert.False(Pc.Bubble.activeSelf);
        // With the bubble gone, this third spike reaches Furry directly.
        Ahead(Spike());
        Do("frames 20");
        Assert.True(Gm.IsGameOver);
        Assert.True(Gm.gameOverMenu.activeSelf);
    }

    // The powerup's bubble is ItemManager's, which the spike check and CandyGenerator read.
    [Fact]
    public void ABubblePowerupAbsorbsASpikeAndThenBubblesAreOfferedAgain()
    {
        // A chance of 101 makes sure the last SpawnCandy call offers a bubble once none is held.
        Start(false, "set CandyGenerator.bubbleChance 101");
        var im = Play.Find<ItemManager>();
        var bubbles = Cg.bubblePool;
        Ahead(bubbles.GetPooledObject());
        Do("frames 20");
        Assert.True(im.hasBubble);
        Assert.True(Pc.Bubble.activeSelf);
        Assert.Equal(1, Am.bubbleCollectSound.playCount);
        // No bubble is offered while one is held.
        Cg.SpawnCandy(Furry.position + new Vector3(10, 4, 0));
        Assert.DoesNotContain(bubbles.pooledobjects, b => b.activeSelf);

        var spike = Ahead(Spike());
        Do("frames 20");
        Assert.False(Gm.IsGameOver);
        Assert.False(spike.activeSelf);
        Assert.False(im.hasBubble);
        // The same call now activates a bubble, because the spike used up the held one.
        Cg.SpawnCandy(Furry.position + new Vector3(10, 4, 0));
        Assert.Contains(bubbles.pooledobjects, b => b.activeSelf);
    }

    // A magnet powerup at magnetLevel 1 pulls beans and mints, not gumballs.
    [Fact]
    public void AMagnetPowerupPullsCandyUpToTheMagnetLevel()
    {
        Start(true, "set ItemManager.magnetLevel 1");
        Ahead(Pooled(Pg.powerupPool, "MagnetPowerup"));
        Do("frames 20");
        Assert.True(Play.Find<ItemManager>().hasMagnet);
        Assert.True(Pc.Magnet.activeSelf);
        // Above Furry's path, inside the magnet's reach of 4.
        var bean = Ahead(Cg.GetRandomJellyBean(), 1, 3);
        var mint = Ahead(Cg.GetRandomMint(), 2, 3);
        var gum = Ahead(Cg.GetRandomGumball(), 1.5f, 3.2f);
        // The gumball's starting position is recorded to show the magnet never moved it.
        var gumAt = gum.transform.position;
        Do("frames 150");
        Assert.False(bean.activeSelf);
        Assert.False(mint.activeSelf);
        // The counts prove the pulled candy was collected, not just switched off.
        Assert.Equal(1, Gm.beanCount);
        Assert.Equal(1, Gm.mintCount);
        Assert.True(gum.activeSelf);
        Assert.Equal(gumAt, gum.transform.position);
        Assert.Equal(0, Gm.gumballCount);
    }

    [Fact]
    public void WingsAtLevelOneGiveTwoFlapsAndTheRightButtonGlides()
    {
        Start(true, "set ItemManager.hasWings true", "set ItemManager.wingsLevel 1");
        Assert.True(Pc.Wings.activeSelf);
        // Jump, double jump, two flaps; the fifth click does nothing.
        Do("mouse 0 down", "frames 4");
        // The first pass is the double jump and the next two are flaps. The fourth pass is the
        // fifth click, which must not raise the jump count above 4.
        for (int i = 0; i < 4; i++)
            Do("mouse 0 up", "mouse 0 down", "frames 4");
        Assert.Equal(4, Am.jumpSound.playCount);

        // The left button is released before the right button goes down, so the glide starts
        // without a jump click held.
        Do("mouse 0 up", "frames 1", "mouse 1 down", "frames 1");
        Assert.Equal(Pc.WingGravity, Pc.rb2d.gravityScale);
        Assert.Equal(0, Pc.rb2d.velocity.y);
        Do("frames 3");
        // 8 × 1.2 = 9.6: gliding moves Furry 20% faster than the start speed.
        Assert.Equal(8 * 1.2f, Pc.rb2d.velocity.x, 3);
        Do("mouse 1 up", "frames 1");
        // Letting go of the right button restores a gravity scale of 3.
        Assert.Equal(3, Pc.rb2d.gravityScale);
        // Gliding again until landing.
        Do("mouse 1 down", "frames 1");
        Assert.Equal(0.5f, Pc.rb2d.gravityScale);
        // 200 frames give Furry time to land, and landing ends the glide even with the right
        // button still held.
        Do("frames 200");
        Assert.Equal(3, Pc.rb2d.gravityScale);
        Assert.False(Pc.wingsAnim.GetBool("IsGliding"));
    }

    [Fact]
    public void BoostAndSlowChangeTheSpeedForTheirTimeAndMilestonesRaiseIt()
    {
        Start(true);
        Ahead(Pooled(Pg.powerupPool, "Boost"));
        Do("frames 60");
        // 12 is 8 × 1.5. The lower bound of 11.8 leaves room for a speed still ramping up.
        Assert.InRange(Pc.moveSpeed, 11.8f, 12);
        // A second boost a second later lasts its own 3 s: the first one's end does not cut it short.
        Ahead(Pooled(Pg.powerupPool, "Boost"));
        Do("frames 170");
        // 230 frames after the first pickup is about 3.8 s, past the first boost's 3 s, yet the
        // speed is still boosted.
        Assert.InRange(Pc.moveSpeed, 11.8f, 12);
        Do("frames 90");
        // 90 frames later the second boost's 3 s have run out and the speed is back near 8.
        Assert.InRange(Pc.moveSpeed, 8, 8.2f);
        Ahead(Pooled(Pg.powerupPool, "Slow"));
        Do("frames 60");
        // The slow halves 8 to 4.
        Assert.InRange(Pc.moveSpeed, 4, 4.2f);
        Do("frames 180");
        // 180 frames is 3 s, after which the speed returns to 8.
        Assert.InRange(Pc.moveSpeed, 7.8f, 8);
        // Past x 100, the first milestone: speed times 1.1.
        Do("set Furry.transform.position 101,5", "frames 40");
        Assert.InRange(Pc.moveSpeed, 8.7f, 8.8f);
        Assert.Equal(8.8f, Pc.baseSpeed, 3);
    }

    [Fact]
    public void SpikesStayWithinTheEdgesOfSmallPlatforms()
    {
        Play.Load("Runner");
        // Only SmallPlatform prefabs are left, before any platform spawns, so every platform has
        // the width 4 the spike check relies on.
        Pg.objectPool.springObjects.RemoveAll(p => p.tag != "SmallPlatform");
        Do(Quiet);
        // A threshold of 100 puts spikes on platforms laid at fixed gaps of 4 and one height, so
        // the spikes are easy to match to their platforms.
        Do("set PlatformGenerator.randomSpikeThreshold 100", "set PlatformGenerator.distanceBetweenMin 4",
            "set PlatformGenerator.distanceBetweenMax 4", "set PlatformGenerator.maxHeightChange 0",
            "frames 2", "click PlayGameButton", "frames 240");
        var platforms = Pg.objectPool.pooledobjects.Where(p => p.activeSelf).ToList();
        var spikes = Pg.spikePool.pooledobjects.Where(s => s.activeSelf).ToList();
        // At least three spikes, so the edge check below covers more than one platform.
        Assert.True(spikes.Count >= 3);
        // Width 4: a spike's centre at most 2 from its platform's.
        foreach (var spike in spikes)
            Assert.Contains(platforms, p => Math.Abs(spike.transform.position.x - p.transform.position.x) <= 2);
    }

    [Fact]
    public void TheCandyThemeRecoloursTheSceneryAndSwitchesThePools()
    {
        Play.Load("Runner");
        var tm = Play.Find<ThemeManager>();
        // Set after the first frames so the local Check can read the pools once the generators
        // exist.
        ObjectPooling[] pools = null;
        void Check(bool candy)
        {
            Assert.Equal(candy ? tm.CandySkyColor : tm.SpringSkyColor, tm.sky[0].color);
            Assert.Equal(candy ? tm.CandyCloudColor : tm.SpringCloudColor, tm.Clouds[0].color);
            Assert.Equal(candy ? tm.CandyGrassColor : tm.SpringGrassColor, tm.grass[0].color);
            Assert.Equal(candy ? tm.CandyGroundColor : tm.SpringGroundColor, tm.ground[0].color);
            Assert.Equal(candy ? tm.CandyPlatform : tm.SpringPlatform, tm.startingPlatforms[0].GetComponent<SpriteRenderer>().sprite);
            foreach (var pool in pools)
                Assert.Equal((candy ? pool.candyObjects : pool.springObjects).Select(o => o.name + "(Clone)"),
                    pool.pooledobjects.Select(o => o.name));
        }
        Do("frames 2");
        pools = new[] { Pg.objectPool, Pg.sceneryPool, Pg.spikePool, Pg.jellyPool, Pg.powerupPool, Cg.bubblePool };
        Check(false);
        // The theme buttons are on the options screen, so it is opened first.
        Do("click OptionsButton", "click CandyThemeButton", "frames 1");
        Check(true);
        Do("click SpringThemeButton", "frames 1");
        Check(false);
    }

    [Fact]
    public void PassingTheCheckpointLightsItAndRespawnReturnsFurryThere()
    {
        Play.Load("Runner");
        Do("frames 2");
        var light = GameObject.Find("CheckpointLight").GetComponent<Light>();
        // The light stays off until Furry reaches the checkpoint.
        Assert.False(light.enabled);
        Do("click PlayGameButton", "frames 60");
        Assert.True(light.enabled);
        Assert.Equal("Checkpoint", Play.Find<LevelManager>().currentCheckpoint.name);
        Do("frames 30", "click RespawnButton");
        // Respawning puts Furry back at the checkpoint's exact position, 30 frames after passing
        // it.
        Assert.Equal(new Vector3(-4, 1, 0), Furry.position);
    }

    [Fact]
    public void TheCameraFollowsShakesAndShowsTheFrameRate()
    {
        // The frame-rate display is turned on from the options screen before Play.
        Start(false, "click OptionsButton", "click FrameRateButton", "click OptionsBackButton");
        var cam = Camera.main.transform;
        Do("frames 30");
        // The camera trails Furry by no more than 2 units and never runs ahead.
        Assert.InRange(cam.position.x - Furry.position.x, -2, 0);
        Assert.Contains("FrameRateText: 60", Play.Run("screen"));

        // eulerAngles wraps into 0 to 360, so a small tilt either way reads as a small number.
        float Tilt() => Math.Min(cam.eulerAngles.x, 360 - cam.eulerAngles.x);
        // The shake's rotate tween takes the next id.
        int shake = LeanTween.value(cam.gameObject, 0, 0, 0).id + 1;
        Do("set CameraShake.ShakeCam true", "frames 5");
        Assert.True(Tilt() > 0.5f);
        Assert.True(LeanTween.isTweening(shake));
        Do("frames 120");
        // After 120 more frames the shake has settled back to level and its tween has ended.
        Assert.True(Tilt() < 0.01f);
        Assert.False(LeanTween.isTweening(shake));
    }

    // The platformer levels.

    static Animator Anim(string name) => GameObject.Find(name).GetComponent<Animator>();
    static Transform Player => GameObject.Find("Player").transform;

    [Fact]
    public void ThePlatformerPlayerWalksJumpsAndScoresWhileTheCloudGoes()
    {
        Play.Load("Game");
        Do("frames 1");
        // A cloud is spawned within the first frame.
        Assert.NotNull(GameObject.Find("Cloud(Clone)"));
        Do("axis Horizontal 1", "frames 30");
        Assert.True(Player.position.x > 2);
        // Walking right for 30 frames picks up a collectible worth 10.
        Assert.Contains("ScoreText: Score: 10", Play.Run("screen"));
        Do("axis Horizontal 0", "key Jump down", "frames 10");
        Assert.True(Player.position.y > 0.5f);
        Do("frames 20");
        // By now both the collectible and the cloud have been removed.
        Assert.Null(GameObject.Find("Collectible"));
        Assert.Null(GameObject.Find("Cloud(Clone)"));
    }

    [Fact]
    public void OnlyAHardImpactBreaksTheLooseBlock()
    {
        Play.Load("Game");
        // A drop from height 5 leaves the block intact.
        Do("set LooseBlock.transform.position 12,5", "frames 120");
        Assert.NotNull(GameObject.Find("LooseBlock"));
        // A drop from height 40 is hard enough to destroy it.
        Do("set LooseBlock.transform.position 12,40", "frames 120");
        Assert.Null(GameObject.Find("LooseBlock"));
    }

    [Fact]
    public void ShotsKillTheEnemyWhoseFlyFollowsThePlayerAndIsCaught()
    {
        Play.Load("Game");
        var am = Play.Find<AudioManager>();
        // The cursor's screen position aims the shots from x 3 toward the enemy.
        Do("set Player.transform.position 3,0.5", "frames 30", "mouse at 1000 336");
        for (int i = 0; i < 5; i++)
            Do("mouse 0 down", "frames 1", "mouse 0 up", "frames 1");
        Assert.Null(GameObject.Find("Enemy"));
        Assert.Equal(5, am.hurtSound.playCount);
        Assert.Equal(1, am.deathSound.playCount);
        var fly = GameObject.Find("Fly(Clone)").transform;
        float x = fly.position.x;
        Do("frames 5");
        // Within 5 frames the fly has moved more than half a unit left, toward the player at x 3.
        Assert.True(fly.position.x < x - 0.5f);
        Do("frames 40");
        Assert.Null(GameObject.Find("Fly(Clone)"));
        // Catching the fly removes it and plays the aww sound once.
        Assert.Equal(1, am.awwSound.playCount);
    }

    [Fact]
    public void WalkingLeftTouchesMushroomAndSeedAndTheTriggersLoadDuskThenSkyClouds()
    {
        Play.Load("Game");
        // Each counter counts the frames on which that object's IsTouched flag is on.
        int mushroom = 0, seed = 0;
        Do("axis Horizontal -1");
        for (int i = 0; i < 60; i++)
        {
            Do("frames 1");
            mushroom += Anim("Mushroom").GetBool("IsTouched") ? 1 : 0;
            seed += Anim("Seed").GetBool("IsTouched") ? 1 : 0;
        }
        // On for 0.15 s and 0.2 s.
        Assert.InRange(mushroom, 8, 10);
        Assert.InRange(seed, 11, 13);
        Do("frames 100");
        // Walking on into the trigger loads Dusk, and 150 frames later SkyClouds.
        Assert.Equal("Dusk", SceneManager.GetActiveScene().name);
        Do("frames 150");
        Assert.Equal("SkyClouds", SceneManager.GetActiveScene().name);
    }
}

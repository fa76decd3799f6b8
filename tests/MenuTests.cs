/*
 * Drives the game's menus end to end through Play's scripted commands and checks the active scene,
 * UI texts, button states and saved values. Each test starts a scene with Play.Load, sometimes on
 * fresh prefs and players files from Play.NewFile, and a second Load on the same files stands for
 * a later start that reads back what was saved. Play.Run sends commands such as frames, type,
 * click, set, get, gui and screen in order. The helpers find an object by name and read its Text
 * or its Button's interactable flag. The RTData test and the requests after the device login call
 * those APIs directly.
 */
using System;
using System.IO;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.RT;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Sign-in, shop, menus, leaderboard, main menu, Pay and RTData.</summary>
public class MenuTests
{
    static string Scene => SceneManager.GetActiveScene().name;
    static string Shown => Play.Run("screen");
    /// <summary>
    /// Values come back as text, so the checks below compare strings such as "True" or "29500".
    /// </summary>
    static string Get(string member) => Play.Run("get " + member);
    /// <summary>
    /// Both helpers assume the named object exists and carries the component.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static bool On(string button) => GameObject.Find(button).GetComponent<Button>().interactable;

    static void SignIn(string name, string password)
    {
        // One frame lets the menu start before typing, and the frames after the click let the
        // scene switch take effect.
        Play.Run("frames 1", "type UsernameField " + name, "type PasswordField " + password, "click PlayButton", "frames 2");
    }

    [Fact]
    public void SignIn_RegistersNewName_WrongPasswordStays_NameFilledInAtNextStart()
    {
        // Separate files for prefs and players let the second Load act as a restart that keeps
        // both the remembered name and the registered account.
        var (prefs, players) = (Play.NewFile(), Play.NewFile());
        Play.Load("MainMenu", prefs: prefs, players: players);
        SignIn("m_ann", "pw");
        // An unknown name is registered and signed in on its first try.
        Assert.Equal("Runner", Scene);

        // The next start shows the name; a wrong password stays, the right one opens the runner.
        Play.Load("MainMenu", prefs: prefs, players: players);
        Play.Run("frames 1");
        Assert.Contains("UsernameField: [m_ann]", Shown);
        Play.Run("type PasswordField wrong", "click PlayButton", "frames 2");
        Assert.Equal("MainMenu", Scene);
        Play.Run("type PasswordField pw", "click PlayButton", "frames 2");
        Assert.Equal("Runner", Scene);
    }

    [Fact]
    public void PlayButton_EnabledOnlyByNonBlankName()
    {
        Play.Load("MainMenu");
        Play.Run("frames 1");
        Assert.False(On("PlayButton"));
        Play.Run("type UsernameField m_dan");
        Assert.True(On("PlayButton"));
        // A name made only of spaces counts as blank and turns the button off again.
        Play.Run("type UsernameField    ");
        Assert.False(On("PlayButton"));
    }

    [Fact]
    public void GuestFacebookAndDeviceLogin_SignIn()
    {
        Play.Load("MainMenu");
        Play.Run("frames 1", "click GuestButton");
        Assert.Equal("Guest", Text("UsernameDisplay"));
        Play.Run("frames 2");
        Assert.Equal("Runner", Scene);

        Play.Load("MainMenu");
        Play.Run("frames 1", "click FacebookButton");
        Assert.Equal("GameSparks Authenticated With Facebook...", Text("ConnectionInfo"));
        Play.Run("frames 2");
        Assert.Equal("Runner", Scene);

        // The login button signs the device in, after half a second, under the typed name.
        Play.Load("MainMenu");
        // If frames last 1/60 s, as Time.frameDelta gives, 10 frames (about 0.17 s) fall short of
        // the half-second delay, and 40 in all (about 0.67 s) pass it.
        Play.Run("frames 1", "type UsernameField m_carl", "click LoginButton", "frames 10");
        Assert.Equal("False", Get("MainMenu.isLoggedIn"));
        Play.Run("frames 30");
        Assert.Equal("True", Get("MainMenu.isLoggedIn"));
        Assert.Equal("MainMenu", Scene);
        // A request sent after the device login counts for the typed name, so the one-entry
        // M_LOGIN leaderboard shows m_carl.
        new LogEventRequest().SetEventKey("M_LOGIN").SetEventAttribute("SCORE", 1).Send(r => Assert.False(r.HasErrors));
        string name = null;
        new LeaderboardDataRequest().SetLeaderboardShortCode("M_LOGIN").SetEntryCount(1).Send(r => name = r.Data.Single().UserName);
        Assert.Equal("m_carl", name);
    }

    [Fact]
    public void Shop_BuyAndUpgrade_TakePrice_ShowIt_AndSave()
    {
        var prefs = Play.NewFile();
        Play.Load("Runner", prefs: prefs);
        // The bubble costs 500, so 30000 becomes 29500, and the item is equipped at once.
        Play.Run("frames 2", "click ShopButton", "set GameManager.coins 30000", "click BuyBubbleButton");
        Assert.Equal("Equipped", Text("BubbleItemPriceText"));
        Assert.False(On("BuyBubbleButton"));
        Assert.Equal("29500", Text("CoinText"));

        Play.Load("Runner", prefs: prefs);
        Play.Run("frames 2");
        Assert.Equal("29500", Get("GameManager.coins"));
        Play.Run("click ShopButton");
        Assert.Equal("Equipped", Text("BubbleItemPriceText"));
        Play.Run("click UpgradesTabButton");
        // The upgrade from level 1 costs 5000, so 29500 - 5000 = 24500, and the price shown next
        // is 10000.
        Assert.Equal(("Level 1", "5000"), (Text("BubbleUpgradeLevelText"), Text("BubbleUpgradePriceText")));
        Play.Run("click UpgradeBubbleButton");
        Assert.Equal(("Level 2", "10000"), (Text("BubbleUpgradeLevelText"), Text("BubbleUpgradePriceText")));
        Assert.Equal("24500", Text("CoinText"));

        Play.Load("Runner", prefs: prefs);
        Play.Run("frames 2");
        // The saved bubbleLevel is 1 while the text read Level 2, so the shown level is the stored
        // one plus one.
        Assert.Equal(("24500", "1"), (Get("GameManager.coins"), Get("ItemManager.bubbleLevel")));
    }

    [Fact]
    public void Shop_TooFewCoins_ChangesNothing()
    {
        Play.Load("Runner");
        // 400 is below every price (500, 750 and 1000), so no buy or upgrade may change coins,
        // flags or levels.
        Play.Run("frames 2", "click ShopButton", "set GameManager.coins 400");
        foreach (var k in new[] { "Bubble", "Wings", "Magnet" })
            Play.Run("click Buy" + k + "Button");
        Assert.Equal(("500", "750", "1000"), (Text("BubbleItemPriceText"), Text("WingsItemPriceText"), Text("MagnetItemPriceText")));
        Play.Run("click UpgradesTabButton");
        foreach (var k in new[] { "Bubble", "Wings", "Magnet" })
        {
            Play.Run("click Upgrade" + k + "Button");
            Assert.Equal("Level 1", Text(k + "UpgradeLevelText"));
        }
        Assert.Equal("400", Text("CoinText"));
        var im = Play.Find<ItemManager>();
        Assert.Equal((false, false, false, 0, 0, 0, 400.0), (im.hasBubble, im.hasWings, im.hasMagnet,
            im.bubbleLevel, im.wingsLevel, im.magnetLevel, Play.Find<GameManager>().coins));
    }

    // An upgrade at level 8 must not read a ninth price.
    [Fact]
    public void Upgrade_ToLevel8ShowsMaxed_AndAtLevel8DoesNothing()
    {
        var prefs = Play.NewFile();
        Play.Load("Runner", prefs: prefs);
        // Wings and magnet start at the top level and the bubble one step below it, so one bubble
        // upgrade reaches the maximum.
        Play.Run("frames 2", "set ItemManager.wingsLevel 8", "set ItemManager.magnetLevel 8", "set ItemManager.bubbleLevel 7",
            "set GameManager.coins 5000000", "click ShopButton", "click UpgradesTabButton", "click UpgradeBubbleButton");
        Assert.Equal(("MAXED", "Max lvl"), (Text("BubbleUpgradePriceText"), Text("BubbleUpgradeLevelText")));
        Assert.False(On("UpgradeBubbleButton"));

        // Saved at level 8 and loaded again, as a player would come back to it.
        Play.Load("Runner", prefs: prefs);
        Play.Run("frames 2");
        var im = Play.Find<ItemManager>();
        im.UpgradeWings();
        im.UpgradeMagnet();
        im.UpgradeBubble();
        // Coins start at 5000000 and the 7-to-8 bubble upgrade is the only spend, so that upgrade
        // costs 5000000 - 4360000 = 640000; the three calls at level 8 must change nothing.
        Assert.Equal((4360000.0, 8, 8, 8), (Play.Find<GameManager>().coins, im.wingsLevel, im.magnetLevel, im.bubbleLevel));
    }

    [Fact]
    public void Pause_StopsTimeAndHidesHud_ResumeRestoresBoth()
    {
        Play.Load("Runner");
        Play.Run("frames 2", "click PlayGameButton", "frames 10", "click PauseButton");
        // With timeScale at 0, ten more frames must leave the player where it was.
        Assert.Equal("0", Get("Time.timeScale"));
        Assert.DoesNotContain("[PauseButton]", Shown);
        var x = Get("Furry.transform.position");
        Play.Run("frames 10");
        Assert.Equal(x, Get("Furry.transform.position"));

        Play.Run("click ResumeButton", "frames 10");
        Assert.Equal("1", Get("Time.timeScale"));
        Assert.Contains("[PauseButton]", Shown);
        Assert.NotEqual(x, Get("Furry.transform.position"));
    }

    [Fact]
    public void Replay_FromGameOver_StartsFreshRun()
    {
        Play.Load("Runner");
        Play.Run("frames 2", "click PlayGameButton");
        // The 400 frames end the run; the score of 7 added before them must be cleared by the
        // replay.
        Play.Find<GameManager>().AddScore(7);
        Play.Run("frames 400");
        Assert.Contains("[ReplayButton]", Shown);
        Play.Run("click ReplayButton");
        // The replay puts the player back at (-10, 0.5, 0), and after 30 frames it must have moved
        // right past -9.
        Assert.Equal("(-10, 0.5, 0)", Get("Furry.transform.position"));
        Assert.Equal(("True", "False", "0", "0"), (Get("GameManager.GameStart"), Get("GameManager.IsGameOver"),
            Get("GameManager.score"), Text("ScoreText")));
        var s = Shown;
        Assert.Contains("[PauseButton]", s);
        Assert.DoesNotContain("[ReplayButton]", s);
        Play.Run("frames 30");
        Assert.True(Play.Find<PlayerController>().transform.position.x > -9);
    }

    // Options, shop and leaderboard go back to the screen they were opened from.
    [Fact]
    public void MenuBackButtons_ReturnByState()
    {
        // Opens each menu from the given screen, then checks that its back button shows exactly
        // that screen among the three screen buttons; the prefix names that screen's own copy of
        // each menu button.
        void BackTo(string home, string prefix)
        {
            foreach (var (open, back) in new[] { ("OptionsButton", "OptionsBackButton"), ("ShopButton", "ShopBackButton"),
                ("LeaderboardButton", "LeaderboardBackButton") })
            {
                Play.Run("click " + prefix + open);
                Assert.Contains("[" + back + "]", Shown);
                Play.Run("click " + back);
                var s = Shown;
                Assert.DoesNotContain("[" + back + "]", s);
                foreach (var screen in new[] { "PlayGameButton", "ResumeButton", "ReplayButton" })
                    Assert.Equal(screen == home, s.Contains("[" + screen + "]"));
            }
        }
        Play.Load("Runner");
        Play.Run("frames 2");
        BackTo("PlayGameButton", "");
        Play.Run("click PlayGameButton", "click PauseButton");
        BackTo("ResumeButton", "Pause");
        // The 400 frames bring the run to game over, so the last round starts from the game-over
        // screen.
        Play.Run("click ResumeButton", "frames 400");
        BackTo("ReplayButton", "GameOver");
    }

    [Fact]
    public void InfoButton_OpensItsBox_SecondPressCloses()
    {
        Play.Load("Runner");
        Play.Run("frames 2", "click ShopButton", "click WingsInfoButton");
        Assert.StartsWith("The Wings", Text("InfoBoxText"));
        Play.Run("click WingsInfoButton");
        // The second press removes or hides the box, so Find gives null.
        Assert.Null(GameObject.Find("InfoBox"));
    }

    [Fact]
    public void Leaderboard_RanksTwoPlayersHighToLow_CloseSwitchesEntriesOff()
    {
        var players = Play.NewFile();
        Play.Load("MainMenu", players: players);
        // m_lars plays second and ends with the higher score.
        foreach (var (name, score) in new[] { ("m_lena", 900000), ("m_lars", 950000) })
        {
            SignIn(name, "pw");
            Play.Run("frames 2", "click PlayGameButton", "set GameManager.score " + score, "frames 400", "click GameOverQuitButton", "frames 2");
        }
        // A later start still shows them.
        Play.Load("Runner", players: players);
        Play.Run("frames 2", "click LeaderboardButton");
        // Rows are sorted by their shown rank number, so neighbours in the list are neighbours in
        // the ranking.
        var rows = UnityEngine.Object.FindObjectsOfType<LeaderboardEntry>().OrderBy(e => int.Parse(e.rankText.text))
            .Select(e => (e.rankText.text, e.usernameText.text, long.Parse(e.scoreText.text))).ToList();
        var lars = rows.FindIndex(r => r.Item2 == "m_lars");
        Assert.Equal("m_lena", rows[lars + 1].Item2);
        // Scores may end at or above the set values, but m_lars must rank directly above m_lena
        // with a strictly higher score.
        Assert.True(rows[lars].Item3 >= 950000 && rows[lars + 1].Item3 >= 900000 && rows[lars].Item3 > rows[lars + 1].Item3);
        // Ranks must run 1, 2, 3 and on with no gap or repeat.
        Assert.Equal(Enumerable.Range(1, rows.Count).Select(i => i.ToString()), rows.Select(r => r.Item1));

        Play.Run("click LeaderboardBackButton");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<LeaderboardEntry>());
    }

    [Fact]
    public void MainMenu_StartButtonAndGuiStartGame_LoadGame()
    {
        Play.Load("MainMenu");
        // The scene is unchanged after 20 frames and changed after 40, so the start button loads
        // Game only after a delay between the two.
        Play.Run("frames 1", "click StartButton", "frames 20");
        Assert.Equal("MainMenu", Scene);
        Play.Run("frames 20");
        Assert.Equal("Game", Scene);

        // A mouse click on the TouchAni button over the start button plays its click.
        Play.Load("MainMenu");
        // 640, 360 is the centre of the stub's 1280 by 720 screen, where the start button sits.
        Play.Run("frames 1", "mouse at 640 360", "gui TouchAni", "frames 1");
        Assert.True(GameObject.Find("StartButton").GetComponent<Animator>().GetBool("IsClicked"));
        Play.Run("gui Start Game", "frames 1");
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void Pay_ShowsUnpaidResult()
    {
        Play.Load("Pay");
        // "Product: = sword" types sword into the field drawn after the label Product:, and the
        // frame after it lets the OnGUI pass read it.
        Play.Run("frames 1", "gui Product: = sword", "frames 1", "gui Call Pay", "frames 1");
        var response = Get("Pay.LastResponse");
        Assert.StartsWith("Error Response", response);
        Assert.Contains("\"product\":\"sword\"", response);
        Assert.Contains("unpaid", response);
    }

    [Fact]
    public void RTDataVectors_ComeBackAsStored_UnsetOrShortGiveNull()
    {
        var data = new RTData().SetVector2(1, new Vector2(1, 2)).SetVector3(2, new Vector3(3, 4, 5)).SetVector4(3, new Vector4(6, 7, 8, 9));
        Assert.Equal(new Vector2(1, 2), data.GetVector2(1));
        Assert.Equal(new Vector3(3, 4, 5), data.GetVector3(2));
        Assert.Equal(new Vector4(6, 7, 8, 9), data.GetVector4(3));
        Assert.Null(data.GetVector2(9));
        Assert.Null(data.GetVector3(9));
        Assert.Null(data.GetVector4(9));
        // A Vector2 stored at index 1 has too few components to read as a Vector3, so it gives
        // null.
        Assert.Null(data.GetVector3(1));
    }
}

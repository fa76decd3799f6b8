using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;

/// <summary>
/// The runner scene's centre: starts, ends and resets runs, keeps the score, coins and candy
/// counts, saves the shop state and talks to the leaderboard.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public bool GameStart;
    public bool IsGameOver;
    public double coins;
    public int score;

    // This run's candy counts, read by CandyTracker.
    public int beanCount;
    public int mintCount;
    public int jelliesCount;
    public int gumballCount;
    public int bigJellyCount;
    public int lollipopsCount;
    public int wrappedCandiesCount;
    public int shinyWrappedCandiesCount;

    public FireworkManager fireworkPool;
    public ObjectPooling coinParticlePool;
    public ObjectPooling LeaderboardPool;

    public PlayerController player;
    public ItemManager im;
    public CandyTracker candyTracker;
    public CandyGenerator candyGenerator;
    public PlatformGenerator platformGenerator;

    public GameObject gameUI;
    public GameObject startScreen;
    public GameObject gameOverMenu;
    public Text scoreText;

    private Vector3 playerStartPoint;
    private Vector3 platformStartPoint;
    private Vector3 cameraStartPoint;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        playerStartPoint = player.transform.position;
        platformStartPoint = platformGenerator.transform.position;
        cameraStartPoint = Camera.main.transform.position;

        // Coins are saved as a string so the double comes back exactly.
        coins = double.Parse(PlayerPrefs.GetString("coins", "0"), CultureInfo.InvariantCulture);
        im.bubbleLevel = PlayerPrefs.GetInt("bubbleLevel", 0);
        im.wingsLevel = PlayerPrefs.GetInt("wingsLevel", 0);
        im.magnetLevel = PlayerPrefs.GetInt("magnetLevel", 0);
        im.hasBubble = PlayerPrefs.GetInt("hasBubble", 0) == 1;
        im.hasWings = PlayerPrefs.GetInt("hasWings", 0) == 1;
        im.hasMagnet = PlayerPrefs.GetInt("hasMagnet", 0) == 1;

        // ItemManager.Start may not have built the cost tables yet. Level 8 has no next price.
        im.SetupUpgradeCosts();
        im.bubbleMaxed = im.bubbleLevel >= 8;
        im.wingsMaxed = im.wingsLevel >= 8;
        im.magnetMaxed = im.magnetLevel >= 8;
        if (!im.bubbleMaxed) im.BubbleUpgradeCost = im.bubbleCosts[im.bubbleLevel];
        if (!im.wingsMaxed) im.WingsUpgradeCost = im.wingsCosts[im.wingsLevel];
        if (!im.magnetMaxed) im.MagnetUpgradeCost = im.magnetCosts[im.magnetLevel];
    }

    /// <summary>
    /// The start screen's Play button.
    /// </summary>
    public void PlayGame()
    {
        startScreen.SetActive(false);
        gameUI.SetActive(true);
        player.getLevels();
        GameStart = true;
    }

    public void AddScore(int value)
    {
        score += value;
        coins += value;
        scoreText.text = score.ToString();
    }

    /// <summary>
    /// The count grows before the tracker runs, because the tracker shows gm's total.
    /// </summary>
    public void AddCandy(string type, Sprite sprite)
    {
        switch (type)
        {
            case "Bean":
                beanCount++;
                candyTracker.UpdateJellyBeanCount(sprite);
                break;
            case "Mint":
                mintCount++;
                candyTracker.UpdateMintCount(sprite);
                break;
            case "Jelly":
                jelliesCount++;
                candyTracker.UpdateJellyCount(sprite);
                break;
            case "GumBall":
                gumballCount++;
                candyTracker.UpdateGumballCount(sprite);
                break;
            case "BigJelly":
                bigJellyCount++;
                candyTracker.UpdateBigJellyCount(sprite);
                break;
            case "Lollipop":
                lollipopsCount++;
                candyTracker.UpdateLollipopCount(sprite);
                break;
            case "WrappedCandy":
                wrappedCandiesCount++;
                candyTracker.UpdateWCCount(sprite);
                break;
            case "ShinyWrappedCandy":
                shinyWrappedCandiesCount++;
                candyTracker.UpdateSWCCount(sprite);
                break;
        }
    }

    public void GameOver()
    {
        GameStart = false;
        IsGameOver = true;
        gameUI.SetActive(false);
        gameOverMenu.SetActive(true);
        // Out of play until the replay, so one fall gives one game over.
        player.gameObject.SetActive(false);
        SaveGame();

        // The service keeps each player's best score.
        new LogEventRequest().SetEventKey("SUBMIT_SCORE").SetEventAttribute("SCORE", score).Send(response =>
        {
            if (response.HasErrors)
            {
                Debug.LogWarning("Score not posted: " + response.Errors.JSON);
            }
        });
    }

    /// <summary>
    /// A fresh run: everything pooled off, the player, the platform generator and the camera back
    /// at their start. A run still on (a restart from pause) ends its stats as a death does.
    /// </summary>
    public void ResetGame()
    {
        if (GameStart)
        {
            player.ResetStats();
        }
        gameOverMenu.SetActive(false);
        IsGameOver = false;

        score = 0;
        scoreText.text = score.ToString();
        beanCount = mintCount = jelliesCount = gumballCount = bigJellyCount = lollipopsCount = wrappedCandiesCount = shinyWrappedCandiesCount = 0;
        candyTracker.HideAllCandies();

        candyGenerator.DisableAllPools();
        var pools = new[] { platformGenerator.objectPool, platformGenerator.sceneryPool, platformGenerator.spikePool,
            platformGenerator.jellyPool, platformGenerator.powerupPool, candyGenerator.bubblePool };
        foreach (var pool in pools)
        {
            foreach (var obj in pool.pooledobjects)
            {
                obj.SetActive(false);
            }
        }

        player.transform.position = playerStartPoint;
        player.rb2d.velocity = Vector2.zero;
        player.gameObject.SetActive(true);
        platformGenerator.transform.position = platformStartPoint;
        Camera.main.transform.position = cameraStartPoint;
        PlayGame();
    }

    public void HideGameUI()
    {
        gameUI.SetActive(false);
    }

    public void ShowGameUI()
    {
        gameUI.SetActive(true);
    }

    /// <summary>
    /// Writes the coins, the three upgrade levels and the items held.
    /// </summary>
    public void SaveGame()
    {
        PlayerPrefs.SetString("coins", coins.ToString("R", CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt("bubbleLevel", im.bubbleLevel);
        PlayerPrefs.SetInt("wingsLevel", im.wingsLevel);
        PlayerPrefs.SetInt("magnetLevel", im.magnetLevel);
        PlayerPrefs.SetInt("hasBubble", im.hasBubble ? 1 : 0);
        PlayerPrefs.SetInt("hasWings", im.hasWings ? 1 : 0);
        PlayerPrefs.SetInt("hasMagnet", im.hasMagnet ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shows one pooled entry per leaderboard row, highest score first.
    /// </summary>
    public void GetLeaderboard()
    {
        new LeaderboardDataRequest().SetLeaderboardShortCode("SUBMIT_SCORE").SetEntryCount(10).Send(response =>
        {
            if (response.HasErrors)
            {
                Debug.LogWarning("Leaderboard not loaded: " + response.Errors.JSON);
                return;
            }
            foreach (var data in response.Data)
            {
                var obj = LeaderboardPool.GetPooledObject();
                var entry = obj.GetComponent<LeaderboardEntry>();
                entry.rank = data.Rank.ToString();
                entry.displayName = data.UserName;
                entry.score = data.JSONData["SCORE"].ToString();
                entry.showStats();
                obj.SetActive(true);
            }
        });
    }

    public void DisableLBEntries(List<GameObject> entries)
    {
        foreach (var entry in entries)
        {
            entry.SetActive(false);
        }
    }
}

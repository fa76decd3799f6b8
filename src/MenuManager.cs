/*
 * Switches the game scene's panels on and off in response to button presses: pause, game over,
 * options, totals, shop, leaderboard, start screen and an info popup. Play is paused by setting
 * Time.timeScale to 0, and timeScale is restored to 1 before resuming, replaying or leaving the
 * scene. Closing options, shop or leaderboard returns to the screen that fits the GameManager's
 * state: the pause menu while a game runs, the game over screen after one, otherwise the start
 * screen. Shop views ask the ItemManager to redraw its totals before they appear.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public GameObject pauseMenu;
    public GameObject gameOverMenu;
    public GameObject optionsMenu;
    public GameObject totalsMenu;
    public GameObject shopMenu;
    public GameObject startScreen;
    public GameObject CandyTracker;
    public GameObject LeaderboardMenu;
    public Text ShopText;

    public GameObject itemsMenu;
    public GameObject upgradesMenu;
    public GameObject ItemsText;
    public GameObject UpgradesText;

    public Button itemsButton;
    public Button upgradesButton;

    public GameManager gm;
    public ItemManager im;

    public GameObject infoBox;
    public Text infoBoxText;
    public Text infoBoxButtonText;

    /// <summary>
    /// Restores normal time before the GameManager resets, since the pause menu leaves timeScale at
    /// 0.
    /// </summary>
    public void ReplayGame()
    {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
        gm.ResetGame();
    }

    /// <summary>
    /// timeScale is global and carries over scene loads, so it is reset to 1 before loading scene
    /// 0; otherwise the loaded scene would start with time stopped.
    /// </summary>
    public void QuitGame()
    {
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync(0);
    }

    /// <summary>
    /// A timeScale of 0 stops scaled time and physics while the pause menu is open, and the
    /// GameManager hides the in-game HUD.
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
        gm.HideGameUI();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
        gm.ShowGameUI();
    }

    public void ShowOptionsMenu()
    {
        optionsMenu.SetActive(true);
        pauseMenu.SetActive(false);
        gameOverMenu.SetActive(false);
    }

    public void ShowTotalsMenu()
    {
        totalsMenu.SetActive(true);
        pauseMenu.SetActive(false);
        gameOverMenu.SetActive(false);
    }

    /// <summary>
    /// Asks the GameManager for the leaderboard before the menu shows. HideLeaderboard later passes
    /// the pooled entries to DisableLBEntries.
    /// </summary>
    public void ShowLeaderboardMenu()
    {
        gm.GetLeaderboard();
        LeaderboardMenu.SetActive(true);
        startScreen.SetActive(false);
        pauseMenu.SetActive(false);
        gameOverMenu.SetActive(false);
    }

    /// <summary>
    /// Both shop panels are redrawn first, so prices, levels, coins and maxed flags are current
    /// whichever tab is open.
    /// </summary>
    public void ShowShopMenu()
    {
        im.UpdateItemTotals();
        im.UpdateUpgradeTotals();
        shopMenu.SetActive(true);
        pauseMenu.SetActive(false);
        gameOverMenu.SetActive(false);
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to 6 across
    /// the seven phrases.
    /// </summary>
    public string GetPhrase()
    {
        string[] phraseArray = { "Amazing!", "Awesome!", "You Got It!", "Nice!", "Roger That!", "Affirmative!", "Good To Know!"};

        return phraseArray[Random.Range(0, phraseArray.Length)];
    }

    /// <summary>
    /// Shows the items tab, redraws it, and resets the upgrades tab's button sprite.
    /// ShowUpgradesMenu mirrors this for the other tab.
    /// </summary>
    public void ShowItemsMenu()
    {
        itemsMenu.SetActive(true);
        ItemsText.SetActive(true);
        upgradesMenu.SetActive(false);
        UpgradesText.SetActive(false);
        ShopText.text = "Items";
        im.UpdateItemTotals();
        upgradesButton.GetComponent<ButtonSpriteChanger>().ResetButton();
    }
    /// <summary>
    /// Works as a toggle. If any info box is open, this closes it instead of swapping the text, so
    /// a second press of any info button hides the box.
    /// </summary>
    public void ShowBubbleInfo()
    {
        if (infoBox.activeSelf)
        {
            HideInfoBox();
        }
        else
        {
            string bubbleInfo = "The Bubble will protect you from one hit of damage. \nFor each upgrade you will receive 1 extra bubble. \n\nLevel 1 = 1 extra bubble \n Level 8 = 8 extra bubbles";
            ShowInfoBox(bubbleInfo);
        }
    }

    public void ShowMagnetInfo()
    {
        if (infoBox.activeSelf)
        {
            HideInfoBox();
        }
        else
        {
            string magnetInfo = "The Magnet will pull candy towards you just like magic! \nFor each upgrade you will pull more valuable types of candy \n\nLevel 1 = Jelly Beans only \n Level 8 = All Candy Types!";
            ShowInfoBox(magnetInfo);
        }
    }

    public void ShowWingsInfo()
    {
        if (infoBox.activeSelf)
        {
            HideInfoBox();
        }
        else
        {
            string wingsInfo = "The Wings will let you glide like an eagle! \nHold Right Click to glide! \nYou can flap your wings once for each level but lose your wings when they are used up! \nUse only as a last resort!\n\nLevel 1 = 1 extra flap \n Level 8 = 8 extra flaps!";
            ShowInfoBox(wingsInfo);
        }
    }

    /// <summary>
    /// Sets the text and a random phrase for the box's button before making the box visible.
    /// </summary>
    public void ShowInfoBox(string info)
    {
        infoBoxText.text = info;
        infoBoxButtonText.text = GetPhrase();
        infoBox.SetActive(true);
    }

    public void HideInfoBox()
    {
        infoBox.SetActive(false);
    }

    public void ShowUpgradesMenu()
    {
        itemsMenu.SetActive(false);
        ItemsText.SetActive(false);
        upgradesMenu.SetActive(true);
        UpgradesText.SetActive(true);
        ShopText.text = "Upgrades";
        im.UpdateUpgradeTotals();
        itemsButton.GetComponent<ButtonSpriteChanger>().ResetButton();
    }

    /// <summary>
    /// GameStart is checked before IsGameOver, so if both are true, the pause menu is the screen
    /// restored.
    /// </summary>
    public void HideOptionsMenu()
    {
        if (gm.GameStart == true)
        {
            pauseMenu.SetActive(true);
            optionsMenu.SetActive(false);
            totalsMenu.SetActive(false);
        }
        else if (gm.IsGameOver == true)
        {
            gameOverMenu.SetActive(true);
            optionsMenu.SetActive(false);
            totalsMenu.SetActive(false);
        }
        else
        {
            startScreen.SetActive(true);
            optionsMenu.SetActive(false);
            totalsMenu.SetActive(false);
        }
    }

    /// <summary>
    /// Same routing as HideOptionsMenu, and every branch also closes the shop.
    /// </summary>
    public void HideShopMenu()
    {
        if (gm.GameStart == true)
        {
            pauseMenu.SetActive(true);
            shopMenu.SetActive(false);
            totalsMenu.SetActive(false);
            optionsMenu.SetActive(false);
        }
        else if (gm.IsGameOver == true)
        {
            gameOverMenu.SetActive(true);
            optionsMenu.SetActive(false);
            totalsMenu.SetActive(false);
            shopMenu.SetActive(false);
        }
        else
        {
            startScreen.SetActive(true);
            optionsMenu.SetActive(false);
            totalsMenu.SetActive(false);
            shopMenu.SetActive(false);
        }
    }

    /// <summary>
    /// The pooled leaderboard entries go to DisableLBEntries before any branch runs, whichever
    /// screen the menu returns to.
    /// </summary>
    public void HideLeaderboard()
    {
        gm.DisableLBEntries(gm.LeaderboardPool.pooledobjects);
        if (gm.GameStart == true)
        {
            pauseMenu.SetActive(true);
            LeaderboardMenu.SetActive(false);
            totalsMenu.SetActive(false);
            optionsMenu.SetActive(false);
        }
        else if (gm.IsGameOver == true)
        {
            gameOverMenu.SetActive(true);
            optionsMenu.SetActive(false);
            totalsMenu.SetActive(false);
            LeaderboardMenu.SetActive(false);
        }
        else
        {
            startScreen.SetActive(true);
            optionsMenu.SetActive(false);
            totalsMenu.SetActive(false);
            LeaderboardMenu.SetActive(false);
        }
    }
}

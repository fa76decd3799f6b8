/*
 * Button handlers for the game-over screen: replay, quit, or hide this panel and show an options,
 * shop or totals panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameOverMenu : MonoBehaviour
{

    public GameObject gameOverMenu;
    public GameObject optionsMenu;
    public GameObject totalsMenu;
    public GameObject shopMenu;

    public void ReplayGame()
    {
        // Looks up the scene's GameManager on each call rather than holding a reference to it.
        FindObjectOfType<GameManager>().ResetGame();
    }

    public void QuitGame()
    {
        // Build index 0 is the first scene in the build settings, loaded asynchronously.
        SceneManager.LoadSceneAsync(0);
    }

    public void ShowOptionsMenu()
    {
        gameOverMenu.SetActive(false);
        optionsMenu.SetActive(true);
    }

    public void ShowShopMenu()
    {
        gameOverMenu.SetActive(false);
        shopMenu.SetActive(true);
    }

    public void ShowTotalsMenu()
    {
        gameOverMenu.SetActive(false);
        totalsMenu.SetActive(true);
    }


}

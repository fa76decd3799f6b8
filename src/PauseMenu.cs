/*
 * Button handlers that switch between the pause, game-over, options, totals and shop panels and
 * control the time scale. Pausing sets Time.timeScale to 0 and hides the game UI through
 * GameManager; resume, replay and quit set it back to 1 so play is not left frozen. The hide
 * handlers check GameManager.GameStart to return either to the pause panel or to the game-over
 * panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public GameObject pauseMenu;
    public GameObject gameOverMenu;
    public GameObject optionsMenu;
    public GameObject totalsMenu;
    public GameObject shopMenu;
    public GameObject candyTotalsHolder;
    public GameManager gm;

    public void ReplayGame() {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
        var gameManager = GameManager.FindObjectOfType<GameManager>();
        gameManager.ResetGame();
    }
    public void QuitGame(){
        Time.timeScale = 1;
        // Time.timeScale is global and survives a scene load, so it is reset before scene index 0
        // loads.
        SceneManager.LoadSceneAsync(0);
    }
    public void PauseGame() {
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
        gm.HideGameUI();
    }
    public void ResumeGame() {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
        gm.ShowGameUI();
    }
    public void ShowOptionsMenu()
    {
        pauseMenu.SetActive(false);
        optionsMenu.SetActive(true);
    }

    public void ShowTotalsMenu()
    {
        pauseMenu.SetActive(false);
        totalsMenu.SetActive(true);
    }
    public void ShowShopMenu()
    {
        pauseMenu.SetActive(false);
        shopMenu.SetActive(true);
    }
    /// <summary>
    /// Also hides totalsMenu, so the same handler closes a totals panel opened through
    /// ShowTotalsMenu.
    /// </summary>
    public void HideOptionsMenu()
    {
        if(gm.GameStart){
            pauseMenu.SetActive(true);
            optionsMenu.SetActive(false);
            totalsMenu.SetActive(false);
        }else{
            gameOverMenu.SetActive(true);
            optionsMenu.SetActive(false);
            totalsMenu.SetActive(false);

        }
    }
    /// <summary>
    /// Closes every overlay panel, then reopens pause while a run is active or game over otherwise.
    /// </summary>
    public void HideShopMenu()
    {
        if(gm.GameStart){
        pauseMenu.SetActive(true);
        shopMenu.SetActive(false);
        totalsMenu.SetActive(false);
        optionsMenu.SetActive(false);
        }else{
            gameOverMenu.SetActive(true);
            optionsMenu.SetActive(false);
            totalsMenu.SetActive(false);
            shopMenu.SetActive(false);
        }
    }

}

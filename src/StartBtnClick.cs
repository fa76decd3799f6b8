/*
 * LoadGame loads the "Game" scene half a second later through a delayed call.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartBtnClick : MonoBehaviour {


    public void LoadGame()
    {
        Invoke("Delay", 0.5f);
    }

    void Delay()
    {
        Application.LoadLevel("Game");
    }
}

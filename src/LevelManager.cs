/*
 * Holds the current checkpoint, which Checkpoint triggers assign, and puts the found
 * PlayerController there on RespawnPlayer.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public GameObject currentCheckpoint;
    private PlayerController player;

	// Use this for initialization
	void Start () {

        player = FindObjectOfType<PlayerController>();


		
	}
	
   public void RespawnPlayer()
    {
        Debug.Log("Player Respawn");
        // currentCheckpoint must already be set when this runs.
        player.transform.position = currentCheckpoint.transform.position;

    }

    public void Quit()
    {
        Application.Quit();
    }
}

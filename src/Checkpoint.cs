/*
 * Makes its GameObject the LevelManager's respawn point when an object named "Furry" enters its
 * trigger, and plays a chime loaded from Resources only on the first entry. It also turns on a
 * linked light when a Player-tagged object enters. Start must run first: it finds the
 * LevelManager, switches the light off and attaches the AudioSource.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

    public LevelManager levelManager;

    public GameObject theLight;

    private AudioSource checkpointSound;
    private bool hasSoundPlayed;

    // Use this for initialization
    void Start () {
        levelManager = FindObjectOfType<LevelManager>();

        theLight.GetComponent<Light>().enabled = false;

        checkpointSound = gameObject.AddComponent<AudioSource>();

        checkpointSound.clip = (AudioClip)Resources.Load("FX_Chord_echo");

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Furry" && hasSoundPlayed == false)
        {
            levelManager.currentCheckpoint = gameObject;
            Debug.Log("Activated Checkpoint " + transform.position);

            checkpointSound.Play();
            hasSoundPlayed = true;
            
        }
        // On the first entry the block above has just set hasSoundPlayed true, so this block also
        // runs and the checkpoint is set and logged twice.
        if (other.name == "Furry" &&  hasSoundPlayed == true)
        {
            levelManager.currentCheckpoint = gameObject;
            Debug.Log("Activated Checkpoint " + transform.position);
        }


        if (theLight != null && theLight.GetComponent<Light>() != null && other.gameObject.tag == "Player")
        {
            theLight.GetComponent<Light>().enabled = !theLight.GetComponent<Light>().enabled;

            // Whatever the toggle did, the light ends up on.
            theLight.GetComponent<Light>().enabled = true;
        }
    }
}

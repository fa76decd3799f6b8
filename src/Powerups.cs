using UnityEngine;

public class Powerups : MonoBehaviour
{
    public bool isBoost;
    public float boostTime;

    public bool isSlow;
    public float decreaseTime;

    public bool isBubble;

    public bool isMagnet;

    private PowerupManager pm;

    // Use this for initialization
    void Start()
    {
        // Looked up once, so a PowerupManager must exist in the scene before any pickup is
        // touched.
        pm = FindObjectOfType<PowerupManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only objects tagged Player collect. The pickup then deactivates itself so it cannot
        // trigger twice, and several effects may apply at once.
        if (other.gameObject.tag == "Player")
        {
            //activate whatever powerups are part of the object
            pm.ActivatePowerup(isBoost, boostTime, isBubble, isSlow, decreaseTime, isMagnet);

            //de-activate the whole powerup object
            gameObject.SetActive(false);
        }
    }
}

/*
 * Collects a candy when the player touches it: it shows a firework, adds the score, records the
 * candy in the session, plays a sound and deactivates the candy.
 */
using UnityEngine;

public class CandyPickup : MonoBehaviour
{
    public int value;
    public GameManager gm;
    public AudioManager am;
    public FireworkManager fireworkPool;
    public bool HasLargeFirework;
    public string CandyType;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        am = FindObjectOfType<AudioManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Retried each frame until GameManager.Instance and its fireworkPool are available, since
        // the trigger handler needs both.
        if(gm==null)
        {
            gm = GameManager.Instance;
        }
        if(fireworkPool ==null && gm!=null)
        {
            fireworkPool = gm.fireworkPool;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // spawn firework
            GameObject tempFirework;
            if (HasLargeFirework)
            {
                // The candy's own tag is passed to the pool when a firework is requested.
                tempFirework = fireworkPool.GetPooledLargeFirework(gameObject.tag);
            }
            else
            {
                tempFirework = fireworkPool.GetPooledSmallFirework(gameObject.tag);
            }
            tempFirework.SetActive(true);
            tempFirework.transform.position = this.transform.position;
            // The firework is activated and moved before it emits, so its single particle starts
            // at the candy.
            tempFirework.GetComponent<ParticleSystem>().Emit(1);
            // add score
            gm.AddScore(value);
            // add candy to session
            gm.AddCandy(CandyType, GetComponent<SpriteRenderer>().sprite);
            //play sound
            am.PlayCoinSound();

            //disable
            this.gameObject.SetActive(false);
        }          
    }
}

/*
 * Collectible that, when an object tagged Player enters its trigger, adds its value to the score,
 * plays the coin sound, places a burst from the GameManager's coin particle pool at its position
 * and deactivates itself. Start and Update retry GameManager.Instance and the pool reference while
 * either is null.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public int value;
    public GameManager gm;
    public AudioManager am;
    public ObjectPooling particlePool;
    
    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        am = AudioManager.FindObjectOfType<AudioManager>();
        if(gm != null){
            particlePool = gm.coinParticlePool;
        }
    }

    void Update()
    {
        if(gm == null){
            gm = GameManager.Instance;
        }

        if(particlePool == null && gm != null){
            particlePool = gm.coinParticlePool;
        }
    }
    private void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject.tag == "Player"){
            gm.AddScore(value);
            am.PlayCoinSound();
            GameObject obj = particlePool.GetPooledObject();
            obj.SetActive(true);
            obj.transform.position = transform.position;
            // The burst object deactivates itself later through ParticleDestroyer if it has one.
            obj.GetComponent<ParticleSystem>().Emit(100);
            gameObject.SetActive(false);
        }
    }
}

/*
 * Sets the Animator's "IsTouched" flag when a Player-tagged object enters its trigger and clears
 * it 0.2 seconds later through SeedShake.
 */
using UnityEngine;

public class Seed_collider : MonoBehaviour {

    private Animator seedanim;
	
    void Start () {
        seedanim = GetComponent<Animator>();
	}

    
    void OnTriggerEnter2D (Collider2D triggerseed)
    {
		if (triggerseed.gameObject.tag == "Player")

        {
            Invoke("SeedShake", 0.2f);
            
            seedanim.SetBool("IsTouched", true);
        }
    }

    void SeedShake()
    {
        
        seedanim.SetBool("IsTouched", false);

    }
}

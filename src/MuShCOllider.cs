/*
 * Sets the Animator's "IsTouched" flag when a Player-tagged object enters its trigger and clears
 * it 0.15 seconds later.
 */
using UnityEngine;

public class MuShCOllider : MonoBehaviour
{

    private Animator mushanim;

    // Use this for initialization
    void Start()
    {
        mushanim = GetComponent<Animator>();
    }

    void OnTriggerEnter2D(Collider2D triggerseed)
    {
        if (triggerseed.gameObject.tag == "Player")

        {
            // Scheduling before setting is harmless, because the delayed call runs after this
            // frame.
            Invoke("MushShake", 0.15f);

            mushanim.SetBool("IsTouched", true);
        }
    }


    void MushShake()
    {

        mushanim.SetBool("IsTouched", false);

    }
}

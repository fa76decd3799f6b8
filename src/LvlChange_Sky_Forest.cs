/*
 * When a Player-tagged object enters its trigger, loads the "Dusk" scene 0.5 seconds later through
 * a delayed call.
 */
using UnityEngine;

public class LvlChange_Sky_Forest : MonoBehaviour {



    void OnTriggerEnter2D(Collider2D collision2D)
    {
        if (collision2D.gameObject.tag == "Player")
            {

            Invoke("LvlChange", 0.5f);
        }
    }





    // Changes Level to dusk
    void LvlChange()
    {
        Application.LoadLevel("Dusk");
    }

}

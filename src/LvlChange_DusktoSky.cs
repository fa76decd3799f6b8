/*
 * When a Player-tagged object enters its trigger, loads the "SkyClouds" scene 0.2 seconds later
 * through a delayed call.
 */
using UnityEngine;

public class LvlChange_DusktoSky : MonoBehaviour {



    void OnTriggerEnter2D(Collider2D collision2D)
    {
        if (collision2D.gameObject.tag == "Player")
        {
            

            Invoke("LvlChange", 0.2f);
        }
    }





    // Changes Level from dusk -> sky
    void LvlChange()
       {
        Application.LoadLevel("SkyClouds");
    }
}

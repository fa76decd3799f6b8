using UnityEngine;

public class CollectHandler : MonoBehaviour {
    bool istriggered = true;

    /// <summary>
    /// Points added to the shared static score for each pickup.
    /// </summary>
    public int scoreValue = 10;
   
    // Use this for initialization
    void Start () {
     
           
    }
	
    void OnTriggerEnter2D(Collider2D trigger2D)
    {
        if (trigger2D.gameObject.tag == "Player" && istriggered)
            {
            istriggered = false;
            ScoreManager.score += scoreValue;
            // The score is added at once and only once, and the item is removed 0.5 seconds later.
            Invoke("DestroyIt", 0.5f);
        }

    }

    void OnTriggerExit2D(Collider2D trigger2Dexit)
    {
        if (trigger2Dexit.gameObject.tag == "Player")
        {
            istriggered = false;

        }
    }

    void DestroyIt()
    {
        Destroy(gameObject);
    }

   



    
   
}

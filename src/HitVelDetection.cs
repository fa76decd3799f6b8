using UnityEngine;

public class HitVelDetection : MonoBehaviour {
    

    // Use this for initialization
    void Start () {
	
	}

    // Destroys the object when the impact velocity exceeds the threshold
    void OnCollisionEnter2D(Collision2D collision2D)
    {
        // This compares the length of the relative velocity, so an impact of exactly 35 survives.
        if (collision2D.relativeVelocity.magnitude > 35)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}

/*
 * Removes its GameObject 0.9 seconds after Start through a delayed call to DestroyIt.
 */
using UnityEngine;

public class DestroyCloud : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        Invoke("DestroyIt", 0.9f);
    }

    void DestroyIt()
    {
        Destroy(gameObject);
    }

    void Update()
    {

    }
}

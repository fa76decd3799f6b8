using UnityEngine;

public class Instantiation : MonoBehaviour
{

    public GameObject gameObject;
    // Use this for initialization
    void Start()
    {
        // Loads Prefabs/Cloud from a Resources folder and spawns one copy when the scene starts.
        gameObject = Instantiate(Resources.Load("Prefabs/Cloud")) as GameObject;

    }

    // Update is called once per frame
    void Update()
    {

    }
}

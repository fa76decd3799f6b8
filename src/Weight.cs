using UnityEngine;

public class Weight : MonoBehaviour
{

    /// <summary>
    /// Only holds a value; this class never reads or sets it.
    /// </summary>
    public float RandomWeight;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

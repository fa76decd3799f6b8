using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fireworks : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Replays from the start on each activation. Switching itself off after 0.5 s lets the pool
    /// reuse it.
    /// </summary>
    void OnEnable() {
        StartCoroutine("PlayNHide");
    }

    public IEnumerator PlayNHide() {
        GetComponent<Animator>().Play(0 ,-1, 0f);
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

}

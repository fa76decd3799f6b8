/*
 * Deactivates its object two seconds after each enable, leaving it inactive for pools to reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleDestroyer : MonoBehaviour
{
    public IEnumerator TurnOff(){
        yield return new WaitForSeconds(2);
        gameObject.SetActive(false);
    }

    private void OnEnable() {
        StartCoroutine("TurnOff");
    }
}

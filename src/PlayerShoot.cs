/*
 * When the left mouse button is released, plays a sound and fires one particle toward the cursor,
 * and logs the name of whatever the particles hit.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{

    public ParticleSystem shootParticle;
    public AudioSource AS;
    public float ShotDmg = 20f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Shoot();
        }
    }

    public void Shoot()
    {
        var dir = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        AS.Play();
        // The rotation is the particle-to-cursor angle minus 90 degrees, so a cursor straight
        // above gives 0.
        shootParticle.transform.rotation = Quaternion.Euler(0, 0,
            Mathf.Atan2(dir.y - shootParticle.transform.position.y, dir.x - shootParticle.transform.position.x) * Mathf.Rad2Deg - 90);
        shootParticle.Emit(1);
    }

    private void OnParticleCollision(GameObject other)
    {
        Debug.Log($"{other.gameObject.name}");

    }
}

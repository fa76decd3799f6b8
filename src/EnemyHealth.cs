using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public float startingHealth = 100f;
    float health;

    public PlayerShoot ps;

    public AudioManager am;

    public GameObject fly;

    public bool isDead = false;

    void Start() {
        health = startingHealth;
        // Needs a scene object named "Player" that carries PlayerShoot.
        ps = GameObject.Find("Player").GetComponent<PlayerShoot>();
    }
    void Update()
    {

    }
    void UpdateHealthTotal()
    {

    }
    public void TakeDamage(float dmg)
    {
        // Hits that land before a dead enemy is destroyed at the frame's end do nothing.
        if (isDead)
        {
            return;
        }
        // The hurt sound also plays on the killing hit, followed by the death sound.
        am.PlayHurtSound();

        health -= dmg;
        if (health <= 0)
        {
            Die();
        }
    }

    public void Die()
    {
        isDead = true;
        am.PlayDeathSound();
        Destroy(gameObject);
    }

    void OnDestroy() {
        // This runs on every destruction, but only a death through Die spawns the drop.
        if (!isDead)
        {
            return;
        }
        GameObject newFly = Instantiate(fly, transform.position, Quaternion.identity);
        newFly.GetComponent<Rigidbody2D>().AddForce(transform.up * 1f, ForceMode2D.Force);
    }

    void OnParticleCollision(GameObject other)
    {
        Vector3 forceDirection = (other.transform.position - transform.position);
        forceDirection = forceDirection.normalized;
        // The knockback moves one unit along x, away from the particle source. A source to the
        // right pushes the enemy left.
        LeanTween.moveX(gameObject, transform.position.x + -forceDirection.x, 1f).setEase(LeanTweenType.punch);
        TakeDamage(ps.ShotDmg);
    }
}

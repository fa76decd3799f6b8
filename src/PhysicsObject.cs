using UnityEngine;

/// <summary>
/// Moves the Rigidbody2D itself: gravity times gravityModifier, the x speed a subclass puts in
/// targetVelocity, and grounded while a collider holds it up. The Rigidbody2D's gravityScale is 0.
/// </summary>
public class PhysicsObject : MonoBehaviour {

    public float gravityModifier = 1f;

    protected Vector2 velocity;
    protected Vector2 targetVelocity;
    protected bool grounded;
    protected Rigidbody2D rb2d;

    // Start, not Awake: a subclass's own Awake hides this class's.
    void Start () {
        rb2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update () {
        targetVelocity = Vector2.zero;
        ComputerVelocity();
        ComputerSprites();
    }

    protected virtual void ComputerVelocity() {
    }

    protected virtual void ComputerSprites() {
    }

    void FixedUpdate () {
        // A collider that stopped the fall zeroed the body's y speed: the object stands on it.
        grounded = velocity.y <= 0 && rb2d.velocity.y == 0;
        if (grounded) {
            velocity.y = 0;
        }
        velocity += gravityModifier * Physics2D.gravity * Time.deltaTime;
        velocity.x = targetVelocity.x;
        rb2d.velocity = velocity;
    }
}

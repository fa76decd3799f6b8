/*
 * Drives a platformer player on top of PhysicsObject. One override checks for ground under the
 * groundCheck point and feeds the result to the animator. The other turns horizontal input and the
 * Jump button into velocity. Facing is kept in lookingRight and shown by mirroring the X scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPlatformerController : PhysicsObject {

    private SpriteRenderer spriteRenderer;
    private Animator anim;
    private bool isGrounded;

    public Transform groundCheck;
    public LayerMask whatIsGround;

    public float jumpTakeOffSpeed = 500;
    public float maxSpeed = 6;
    public bool lookingRight = true;

    // Use this for initialization
    void Awake () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();

    }

    protected override void ComputerSprites()
    {
        // Ground means any collider on the whatIsGround layers within 0.15 units of groundCheck.
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.15f, whatIsGround);

        anim.SetBool("IsGrounded", isGrounded);
    }

    protected override void ComputerVelocity()
    {
        Vector2 move = Vector2.zero;

        move.x = Input.GetAxis("Horizontal");

        // The jump checks the inherited grounded flag, not the isGrounded value set above.
        if(Input.GetButtonDown("Jump") && grounded)
        {
            velocity.y = jumpTakeOffSpeed;
        }
        else if (Input.GetButtonUp("Jump"))
        {
            // Releasing Jump while still rising cuts upward speed to a tenth, so 500 becomes 50
            // and a short press gives a low jump.
            if (velocity.y > 0)
            {
                velocity.y = velocity.y * 0.1f;
            }
        }

        if (move.x > 0 && !lookingRight || move.x < 0 && lookingRight)
        {
            Flip();
        }

        anim.SetFloat("vSpeed", GetComponent<Rigidbody2D>().velocity.y);

        anim.SetFloat("Speed", Mathf.Abs(move.x));

        targetVelocity = move * maxSpeed;
    }

    void NotHit()
    {
        anim.SetBool("IsHit", false);
    }

    public void Flip() {
        // Switch the way the player is labelled as facing
        lookingRight = !lookingRight;

        // multiply the player's X local scale by -1 to flip
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }
}

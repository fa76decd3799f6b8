/*
 * Drives the auto-running player. While GameManager.GameStart is true, FixedUpdate sets horizontal
 * velocity from moveSpeed; it also raises speed at distance milestones, updates ground detection
 * and animator values, and flips the sprite toward the mouse. Update mirrors ItemManager's bubble,
 * magnet and wings flags onto their child objects and turns mouse buttons into jumps, double
 * jumps, wing flaps and gliding. Touching the kill box or spikes ends the run through Kill, unless
 * a bubble absorbs the spike. Boosts and slows lerp speed through LerpSpeed, capped at maxSpeed,
 * and schedule a Normalise back to baseSpeed.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    
    /// <summary>
    /// moveSpeed is applied every physics step; baseSpeed is the unboosted speed it returns to, and
    /// startSpeed is what both reset to.
    /// </summary>
    public float moveSpeed = 8.0f;
    public float baseSpeed = 8.0f;
    public float startSpeed = 8.0f;
    public float maxSpeed = 20.0f;
    public float jumpForce = 500f;
    public float verticalSpeed = 1.0f;
    public float input;
    /// <summary>
    /// Multiplies both baseSpeed and the milestone spacing at each milestone.
    /// </summary>
    public float speedMultiplier;
    public float speedIncreaseMilestone;
    public float startSpeedIncreaseMilestone;
    /// <summary>
    /// Player x that triggers the next speed increase; the start copies restore the schedule in
    /// ResetStats.
    /// </summary>
    private float speedMilestoneCount;
    private float startSpeedMilestoneCount;

    public Transform groundCheck;
    public LayerMask whatIsGround;

    [HideInInspector] public bool lookingRight = true;

    /// <summary>
    /// Set by the first airborne jump and cleared on landing; later airborne clicks become wing
    /// flaps.
    /// </summary>
    private bool hasdoubleJumped;
    public bool canDoubleJump;

    public bool accelerating;
    public bool decelerating;
    public float acceleration;
    public float deceleration;

    public GameObject Boom1;
    public GameObject Boom2;
    public ParticleSystem GreenParticle;
    public Rigidbody2D rb2d;

    public Animator anim;
    public Animator wingsAnim;

    private bool isGrounded;

    private bool isHit;
    private GameManager gameManager;
    /// <summary>
    /// Handle to the pending Normalise, so a new boost or slow can cancel it.
    /// </summary>
    private Coroutine normalising;
    public PowerupManager pm;
    public ItemManager im;
    public AudioManager am;

    public GameObject Bubble;
    public GameObject Magnet;
    public GameObject Wings;
    public CircleCollider2D MagnetSphere;

    //Wings params
    public bool isFlying;
    public float WingGravity;
    public float normalGravity;
    public float wingSpeed;

    //Buidling params
    public int bubbleLevel;
    public int wingsLevel;
    public int magnetLevel;

    public bool canFlap;

    private void Awake()
    {
        // Retried in Update when null.
        gameManager = GameManager.Instance;
    }

    // Start is called before the first frame update
    void Start()
    {
        verticalSpeed = rb2d.velocity.y;
        speedMilestoneCount = speedIncreaseMilestone;

        moveSpeed = startSpeed;
        baseSpeed = moveSpeed;

        // Taken after speedMilestoneCount is set, so ResetStats restores the first milestone
        // schedule; startSpeedIncreaseMilestone is overwritten with the current spacing.
        startSpeedMilestoneCount = speedMilestoneCount;
        startSpeedIncreaseMilestone = speedIncreaseMilestone;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Each magnet level adds the next candy type in the order Bean, Mint, Jelly, GumBall,
        // BigJelly, Lollipop, WrappedCandy, ShinyWrappedCandy. Example: magnetLevel 2 pulls Bean,
        // Mint and Jelly. Unlisted types are never pulled.
        if (im.hasMagnet && other.gameObject.GetComponent<CandyPickup>() != null)
        {
            var type = other.GetComponent<CandyPickup>().CandyType;
            var magnet = other.gameObject.GetComponent<CandyMagnetScript>();
            switch (type)
            {
                case "Bean":
                    if (magnetLevel >= 0)
                    {
                        magnet.Follow(0.5f);
                    }
                    break;
                case "Mint":
                    if (magnetLevel >= 1)
                    {
                        magnet.Follow(0.5f);
                    }
                    break;
                case "Jelly":
                    if (magnetLevel >= 2)
                    {
                        magnet.Follow(0.5f);
                    }
                    break;
                case "GumBall":
                    if (magnetLevel >= 3)
                    {
                        magnet.Follow(0.5f);
                    }
                    break;
                case "BigJelly":
                    if (magnetLevel >= 4)
                    {
                        magnet.Follow(0.5f);
                    }
                    break;
                case "Lollipop":
                    if (magnetLevel >= 5)
                    {
                        magnet.Follow(0.5f);
                    }
                    break;
                case "WrappedCandy":
                    if (magnetLevel >= 6)
                    {
                        magnet.Follow(0.5f);
                    }
                    break;
                case "ShinyWrappedCandy":
                    if (magnetLevel >= 7)
                    {
                        magnet.Follow(0.5f);
                    }
                    break;
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "KillBox")
        {
            Kill();
        }
        if (other.gameObject.tag == "Spikes")
        {
            if (im.hasBubble)
            {
                am.PlayBubbleLoseSound();
                // The spike is deactivated so it can't hit again.
                other.gameObject.SetActive(false);
                if (bubbleLevel > 0)
                {
                    bubbleLevel -= 1;
                }
                else
                {
                    im.hasBubble = false;
                }
            }
            else
            {
                Kill();
            }
        }
    }
    public void Kill()
    {
        am.PlayDeathSound();
        // Clears powerups, speed and gliding before GameOver.
        ResetStats();
        gameManager.GameOver();
    }

    /// <summary>
    /// Reloads the consumable levels, since flaps and bubble hits decrement them.
    /// </summary>
    public void getLevels()
    {
        bubbleLevel = im.bubbleLevel;
        wingsLevel = im.wingsLevel;
        magnetLevel = im.magnetLevel;
    }
    /// <summary>
    /// Clears all three ItemManager powerup flags, stops the body, and restores speed and the
    /// milestone schedule to their Start values. It also ends any glide; bubbleLevel, wingsLevel
    /// and facing are left alone.
    /// </summary>
    public void ResetStats()
    {
        im.hasBubble = false;
        im.hasMagnet = false;
        im.hasWings = false;
        moveSpeed = startSpeed;
        baseSpeed = startSpeed;
        rb2d.velocity = new Vector2(0, 0);
        speedMilestoneCount = startSpeedMilestoneCount;
        speedIncreaseMilestone = startSpeedIncreaseMilestone;
        isFlying = false;
        rb2d.gravityScale = normalGravity;
        wingsAnim.SetBool("IsGliding", false);
    }
    private void NotHit()
    {
        anim.SetBool("IsHit", false);
    }
    public IEnumerator setWingState()
    {
        yield return new WaitForSeconds(1);
    }
    // Update is called once per frame
    void Update()
    {
        if (gameManager == null)
        {
            gameManager = GameManager.Instance;
        }

        // Each child is toggled only when its state differs from its flag, so SetActive is not
        // called every frame.
        if (im.hasBubble && !Bubble.activeSelf)
        {
            Bubble.SetActive(true);
        }
        if (!im.hasBubble && Bubble.activeSelf)
        {
            Bubble.SetActive(false);
        }

        if (im.hasMagnet && !Magnet.activeSelf)
        {
            Magnet.SetActive(true);
        }
        if (!im.hasMagnet && Magnet.activeSelf)
        {
            Magnet.SetActive(false);
        }

        if (im.hasWings && !Wings.activeSelf)
        {
            Wings.SetActive(true);
        }
        if (!im.hasWings && Wings.activeSelf)
        {
            Wings.SetActive(false);
        }

        if (gameManager.GameStart)
        {
            // The else-if chain handles one button event per frame, in the order left press, right
            // press, left release, right release. Every jump sets vertical velocity straight to
            // jumpForce, so it acts as a speed.
            if (Input.GetMouseButtonDown(0))
            {
                if (!isGrounded)
                {
                    if (hasdoubleJumped)
                    {
                        // Example: with wingsLevel 0, one flap runs and the level drops to -1,
                        // blocking further flaps until getLevels reloads it.
                        if (im.hasWings && !isFlying && wingsLevel >= 0)
                        {
                            wingsAnim.SetTrigger("Flap");
                            am.PlayJumpSound();
                            rb2d.velocity = new Vector2(rb2d.velocity.x, jumpForce);
                            wingsLevel -= 1;
                        }
                    }
                    else
                    {
                        // No double jump while gliding, and hasdoubleJumped stays false.
                        if (!isFlying)
                        {
                            hasdoubleJumped = true;
                            am.PlayJumpSound();
                            rb2d.velocity = new Vector2(rb2d.velocity.x, jumpForce);
                        }
                    }
                }
                else
                {
                    am.PlayJumpSound();
                    rb2d.velocity = new Vector2(rb2d.velocity.x, jumpForce);
                }
            }

            else if (Input.GetMouseButtonDown(1))
            {
                // Gliding lowers gravity to WingGravity and cancels vertical speed so the descent
                // starts from rest.
                if (!isGrounded && im.hasWings && !wingsAnim.GetBool("IsGliding"))
                {
                    wingsAnim.SetBool("IsGliding", true);
                    rb2d.gravityScale = WingGravity;
                    isFlying = true;
                    rb2d.velocity = new Vector2(rb2d.velocity.x, 0);
                }
            }

            else if (Input.GetMouseButtonUp(0))
            {
                if (rb2d.velocity.y > 0)
                {
                    // Releasing early cuts upward speed to a tenth for a shorter hop. The x
                    // velocity set to 0 here is restored by FixedUpdate while the game runs.
                    rb2d.velocity = new Vector2(0, (rb2d.velocity.y * 0.1f));
                }
            }
            else if (Input.GetMouseButtonUp(1))
            {
                if (im.hasWings && isFlying)
                {
                    // Releasing the right button ends the glide and restores gravity before the
                    // same hop cut.
                    isFlying = false;
                    wingsAnim.SetBool("IsGliding", false);
                    rb2d.gravityScale = normalGravity;
                }
                if (rb2d.velocity.y > 0)
                {
                    rb2d.velocity = new Vector2(0, (rb2d.velocity.y * 0.1f));
                }
            }

        }
        // isGrounded comes from FixedUpdate's overlap check.
        if (isGrounded && hasdoubleJumped)
        {
            hasdoubleJumped = false;
        }

        // Landing with wings always restores normal gravity and clears isFlying, whether or not a
        // glide was showing.
        if (isGrounded && im.hasWings)
        {
            if (wingsAnim.GetBool("IsGliding"))
            {
                wingsAnim.SetBool("IsGliding", false);
                isFlying = false;
                rb2d.gravityScale = normalGravity;
            }
            else
            {
                isFlying = false;
                rb2d.gravityScale = normalGravity;
            }
        }
    }
    void FixedUpdate()
    {
        // Example: milestone 100, multiplier 1.1. Passing x 100 moves the next trigger to 200 and
        // the spacing to 110. Passing 200 moves the trigger to 310.
        if (transform.position.x > speedMilestoneCount)
        {
            speedMilestoneCount += speedIncreaseMilestone;
            speedIncreaseMilestone = speedIncreaseMilestone * speedMultiplier;
            if (accelerating)
            {
                // The active boost or slow factor is kept in the target. Example: base 8,
                // multiplier 1.1, acceleration 1.5 lerps to 13.2 while base becomes 8.8.
                StartCoroutine(LerpSpeed(moveSpeed, baseSpeed * acceleration * speedMultiplier, 0.5f));
            }
            else if (decelerating)
            {
                StartCoroutine(LerpSpeed(moveSpeed, baseSpeed * deceleration * speedMultiplier, 0.5f));
            }
            else
            {
                StartCoroutine(LerpSpeed(moveSpeed, baseSpeed * speedMultiplier, 0.5f));
            }
            baseSpeed = baseSpeed * speedMultiplier;
        }

        if (gameManager && gameManager.GameStart)
        {
            // Input is never read for direction; the player always runs right.
            float move = 1;
            anim.SetFloat("Speed", Mathf.Abs(move));
            if (isFlying)
            {
                // Gliding scales the run speed by wingSpeed.
                rb2d.velocity = new Vector2(move * moveSpeed * wingSpeed, rb2d.velocity.y);
            }
            else
            {
                rb2d.velocity = new Vector2(move * moveSpeed, rb2d.velocity.y);
            }
        }

        // Grounded when any collider on whatIsGround lies within 0.15 units of groundCheck.
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.15f, whatIsGround);
        anim.SetBool("IsGrounded", isGrounded);
        anim.SetFloat("vSpeed", rb2d.velocity.y);

        var mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        // Facing follows the mouse's world x relative to the player.
        var curPos = Camera.main.ScreenToWorldPoint(mousePos).x;

        if (curPos > transform.position.x)
        {
            if (!lookingRight)
            {
                Flip();
            }
        }
        else
        {
            if (lookingRight)
            {
                Flip();
            }
        }
    }

    public void Flip()
    {
        lookingRight = !lookingRight;
        Vector3 localScale = transform.localScale;
        // Negating the x scale mirrors the sprite and every child with it.
        localScale.x *= -1;
        transform.localScale = localScale;
    }

    /// <summary>
    /// The target uses baseSpeed at call time. After BoostTime, Normalise lerps back to whatever
    /// baseSpeed is then. A later boost or slow replaces the pending Normalise.
    /// </summary>
    public void IncreaseSpeed(float BoostTime)
    {
        // Example: base 8, acceleration 1.5 targets 12, capped by LerpSpeed at maxSpeed.
        StartCoroutine(LerpSpeed(moveSpeed, baseSpeed * acceleration, 0.5f));
        accelerating = true;
        decelerating = false;
        if (normalising != null)
        {
            StopCoroutine(normalising);
        }
        normalising = StartCoroutine(Normalise(BoostTime));
    }

    public void DecreaseSpeed(float decreaseTime)
    {
        // Same pattern as IncreaseSpeed, with deceleration as the factor.
        StartCoroutine(LerpSpeed(moveSpeed, baseSpeed * deceleration, 0.5f));
        decelerating = true;
        accelerating = false;
        if (normalising != null)
        {
            StopCoroutine(normalising);
        }
        normalising = StartCoroutine(Normalise(decreaseTime));
    }

    public void NormaliseSpeed()
    {
        StartCoroutine(LerpSpeed(moveSpeed, baseSpeed, 0.5f));
        // Clearing both flags makes the next milestone target plain baseSpeed times the
        // multiplier.
        accelerating = false;
        decelerating = false;
    }

    //Wait for normalisation of the speed when buff/debuff has run off
    public IEnumerator Normalise(float BoostTime)
    {
        // WaitForSeconds uses scaled time, so time spent paused does not count toward the boost.
        yield return new WaitForSeconds(BoostTime);
        NormaliseSpeed();
    }

    /// <summary>
    /// The startSpeed parameter hides the field of the same name. moveSpeed moves once per frame
    /// toward endSpeed, or toward maxSpeed if endSpeed is higher, then lands on the capped end.
    /// Example: 8 to 12 over 0.5 seconds gives 10 at 0.25 seconds.
    /// </summary>
    public IEnumerator LerpSpeed(float startSpeed, float endSpeed, float time)
    {
        float elapsedTime = 0;

        while (elapsedTime < time)
        {
            if (endSpeed <= maxSpeed)
            {
                moveSpeed = Mathf.Lerp(startSpeed, endSpeed, (elapsedTime / time));
            }
            else
            {
                moveSpeed = Mathf.Lerp(startSpeed, maxSpeed, (elapsedTime / time));
            }
            // Time.deltaTime is 0 while timeScale is 0, so the lerp holds during a pause.
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        moveSpeed = Mathf.Min(endSpeed, maxSpeed);
    }
}

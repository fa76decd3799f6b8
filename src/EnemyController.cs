/*
 * Drives a 2D enemy's Rigidbody2D and Animator each physics step. It holds horizontal speed at
 * zero, checks for ground under groundCheck, and passes the grounded state and vertical speed to
 * the animator.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public float maxSpeed = 6f;		
	public float jumpForce = 500f;	
	public float verticalSpeed = 1f;
	[HideInInspector] public bool lookingRight = true;
	public GameObject Player;
	public Transform groundCheck;
	public LayerMask whatIsGround;
	private bool doubleJump;

	private Rigidbody2D rb2d;
	public Animator anim;
	private bool isGrounded;
	private bool isHit;

	// Use this for initialization
	void Start ()
	{
		rb2d = GetComponent<Rigidbody2D> ();
	}

	void Update()
	{
	}

	
	void NotHit()
	{
		 
		anim.SetBool ("IsHit", false);
	}
		
	
	void FixedUpdate ()
	{
		// Uses the grounded result from the previous step, because the ground check runs further
		// down.
		if (isGrounded)
			doubleJump = false;
			

		// With hmove at zero, horizontal velocity is cleared every step while vertical velocity is
		// kept, and the else branch below turns the enemy back to face right.
		float hmove = 0f;
			
		anim.SetFloat ("Speed", Mathf.Abs (hmove));		
		rb2d.velocity = new Vector2 (hmove * maxSpeed, rb2d.velocity.y);

		isGrounded = Physics2D.OverlapCircle (groundCheck.position, .15f, whatIsGround);

		anim.SetBool ("IsGrounded", isGrounded);
		anim.SetFloat ("vSpeed", GetComponent<Rigidbody2D> ().velocity.y);
			
		Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
		float vert = Camera.main.ScreenToWorldPoint(mousePos).x;
		if (hmove < 0 )
		{
			if (lookingRight) 
			{
				Flip ();
			}
		} else if  (!lookingRight)  
		{
			Flip ();
		}
			

		
	}

	//flip function for animations
	public void Flip ()
	{
		lookingRight = !lookingRight;

		Vector3 theScale = transform.localScale;

		// Negating the x scale mirrors the sprite along with its children.
		theScale.x *= -1;

		transform.localScale = theScale;

	}

}

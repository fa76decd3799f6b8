/*
 * Moves its GameObject toward the Player-tagged object and sets off again when the player moves.
 * On touching the player it plays a sound through AudioManager and destroys itself. Follow stores
 * the target position in NewTarget and starts a 0.5-second linear LeanTween move. Start must run
 * before Update, because Update reads tweenId.
 */
using UnityEngine;

public class FlyController : MonoBehaviour {

    public float fSpeed = 1;
    Rigidbody2D rigidbody;

    bool rangecheck;

    GameObject Target;
    Vector3 NewTarget;
    bool isFollowing;
    LTBezierPath cr;
    LTDescr tweenId;


    public int myScore = 20;



    public AudioManager am;


    // Use this for initialization
    void Start () {
        rigidbody = GetComponent<Rigidbody2D>();
        am = GameObject.Find("AudioManager").GetComponent<AudioManager>();
        Target = GameObject.FindWithTag("Player");
        Follow();


    }

	

    void OnTriggerEnter2D(Collider2D trigger2D)
    {
        if ((trigger2D.gameObject.tag == "Player"))
        {
            am.PlayAwwSound();
            Destroy(gameObject);
        }
    }


    // Update is called once per frame
    void Update () {

        // Once a tween has finished, isTweening is false, so no new move starts even if the player
        // keeps moving.
        if (Target.transform.position != NewTarget && LeanTween.isTweening(tweenId.id) == true)
         {
            LeanTween.cancel(tweenId.id);
            Follow();
         }
	}


    void Follow()
    {

        isFollowing = true;
        NewTarget = Target.transform.position;
        tweenId = LeanTween.move(gameObject, Target.transform.position, 0.5f).setEase(LeanTweenType.linear);


    }
}

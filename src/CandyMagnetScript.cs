/*
 * Pulls a candy toward the object tagged Player once Follow is called, and re-aims the tween
 * whenever the player moves.
 */
using UnityEngine;

public class CandyMagnetScript : MonoBehaviour {

    GameObject Target;

    Vector3 NewTarget;

    bool isFollowing = false;

    /// <summary>
    /// Seconds spent following. Above 2, a re-aimed tween runs in 0.1 s instead of 0.5 s.
    /// </summary>
    public float followTime = 0;

    LTDescr tweenId;

    // Use this for initialization
    void Start () {

        Target = GameObject.FindWithTag("Player");
    }
	
	// Update is called once per frame
	void Update () {
        
		if(isFollowing)
        {
            followTime += Time.deltaTime;
        }

        // Re-aims only while the last tween is still running; once it finishes, nothing restarts
        // it.
        if(isFollowing && Target.transform.position != NewTarget && LeanTween.isTweening(tweenId.id))
        {
            if(followTime>2f)
            {
                LeanTween.cancel(tweenId.id);                
                Follow(.1f);
            }
            else
            {
                LeanTween.cancel(tweenId.id);
                Follow(.5f);
            }
        }
    }

    public void Follow(float speed)
    {
        if(Target != null)
        {
            isFollowing = true;
            NewTarget = Target.transform.position;
            tweenId=LeanTween.move(gameObject, Target.transform.position,speed).setEase(LeanTweenType.easeSpring);
        }
    }

    /// <summary>
    /// Reset so a reused candy starts out not following.
    /// </summary>
    private void OnDisable()
    {
        isFollowing = false;
        followTime = 0;
    }
}

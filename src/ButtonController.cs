/*
 * Sets an Animator's "IsClicked" flag from three inputs: an on-screen "TouchAni" button, the Fire1
 * input, and a new touch that lands on a 2D collider. A second button loads the "Game" scene. All
 * three inputs share readytogo: a press passes its current value to the animator and then clears
 * it, and a release or a miss sets it back to true. Awake must run first, because every path uses
 * ani.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{

    private Animator ani;
    public GUISkin customSkin;
    /// <summary>
    /// Starts true, so the first press sets IsClicked true. While Fire1 is held, later frames set
    /// it false.
    /// </summary>
    bool readytogo = true;
    // Use this for initialization
    void Awake()
    {
        ani = GetComponent<Animator>();
    }
    void OnGUI()
    {
        {
            GUI.skin = customSkin;
            if (GUI.Button(new Rect(Screen.width / 2 - 45, Screen.height / 2 + 50, 90, 50), "TouchAni"))
            {

                // A raycast with zero direction only hits a collider lying under the converted
                // world point: the touch's, or the mouse's when no finger is down.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition), Vector2.zero);
                if (hit.collider != null)
                {
                    ani.SetBool("IsClicked", readytogo);
                    Debug.Log(readytogo);
                    readytogo = false;

                }
                else
                {
                    readytogo = true;
                }

            }

            if (GUI.Button(new Rect(Screen.width / 2 - 45, Screen.height / 2 + 90, 120, 50), "Start Game"))
            {
                Application.LoadLevel("Game");
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so whenever Fire1 is up, readytogo goes back to true.
        if (Input.GetButton("Fire1"))
        {
            ani.SetBool("IsClicked", readytogo);
            Debug.Log(readytogo);
            readytogo = false;
        }
        else
        {
            readytogo = true;
        }

        if (Input.touchCount > 0)
        {
            // Only the Began phase counts, so a held finger triggers once per touch.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);
                if (hit.collider != null)
                {
                    ani.SetBool("IsClicked", readytogo);
                    Debug.Log(readytogo);
                    readytogo = false;

                }
                else
                {
                    readytogo = true;
                }
            }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    Text text;

    public static int score;

    // Use this for initialization
    void Awake () {

        text = GetComponent<Text>();

        // A static score would outlive scene loads, so each new scoreboard resets it to zero.
        score = 0;
	}

    // Update is called once per frame
    void Update () {
        text.text = "Score: " + score;
    }
}

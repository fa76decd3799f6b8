using UnityEngine;
using UnityEngine.UI;


public class LeaderboardEntry : MonoBehaviour {
	// Use this for initialization
	private void OnEnable()
	{

	}

	public string rank;
	public string displayName;
	public string score;
	public Text rankText;
	public Text usernameText;
	public Text scoreText;

	/// <summary>
	/// Copies the stored strings straight to the labels. Set rank, displayName and score first.
	/// </summary>
	public void showStats()
	{
		rankText.text = rank;
		usernameText.text = displayName;
		scoreText.text = score;
	}
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

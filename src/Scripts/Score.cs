/*
 * Shows the score the plane stored in PlayerPrefs, read once in Awake, with buttons to replay the
 * game scene or quit.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	int score;
	void Start () {
	}
	void Update () {
	}
	void Awake () {
		score = PlayerPrefs.GetInt ("score");
	}
	void OnGUI () {
		GUI.BeginGroup(new Rect(Screen.width /2 - 100, 50,200,50), string.Empty);
		GUI.Box(new Rect(0,0,200,50), "You got " + score + " points!");
		if(GUI.Button(new Rect(50,25,100,20), "Play again")) {
			Application.LoadLevel("game");
		}
		GUI.EndGroup ();
		if(GUI.Button(new Rect(Screen.width - 60, Screen.height - 50, 50, 40), "Quit")) {
			Application.Quit ();
		}
	}
}

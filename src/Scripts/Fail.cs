/*
 * Shows a game-over message picked by the landingFail preference, which the plane sets to 1 for a
 * hard touchdown and 0 for overrunning the strip, with buttons to replay or quit.
 */
using UnityEngine;

public class Fail : MonoBehaviour {
	void Start () {
	}
	void Update () {
	}
	void OnGUI () {
		GUI.BeginGroup(new Rect(Screen.width /2 - 150, 50, 300, 50), string.Empty);
		// Any other value, including an unset key, shows the strip message.
		if(PlayerPrefs.GetInt("landingFail") == 1) {
			GUI.Box(new Rect (0, 0, 300,50), "You landed too hard.");
			if(GUI.Button (new Rect (100,25,100,20), "Play again")) {
				Application.LoadLevel("game");
			}
			GUI.EndGroup ();
		}
		else {
			GUI.Box(new Rect (0, 0, 300,50), "Landing strip ended before you landed.");
			if(GUI.Button (new Rect (100,25,100,20), "Play again")) {
				Application.LoadLevel("game");
			}
			GUI.EndGroup ();
		}
		if(GUI.Button(new Rect(Screen.width - 60, Screen.height - 50, 50, 40), "Quit")) {
			Application.Quit ();
		}
	}
}

/*
 * Title menu whose toggles choose debug text and on-screen meters; pressing Play stores each
 * choice as a 0 or 1 preference, which the plane's GUI reads, then loads the game scene.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	bool debug = false;
	bool meters = false;
	void Start () {

	}

	void Update () {
	}

	void OnGUI () {
		GUI.BeginGroup(new Rect(Screen.width / 2 - 100, 50, 200, 50), string.Empty);
		GUI.Box (new Rect (0, 0, 200,50), "Safe landing.");

		if(GUI.Button (new Rect (50,25,100,20), "Play it!")) {
			// Both keys are written on every Play, so values left from an earlier session never
			// carry over.
			if(debug) {
				PlayerPrefs.SetInt("debug", 1);
			} else {
				PlayerPrefs.SetInt("debug", 0);
			}
			if(meters) {
				PlayerPrefs.SetInt("meters", 1);
			} else {
				PlayerPrefs.SetInt("meters", 0);
			}
			Application.LoadLevel("game");
		}
		GUI.EndGroup ();

		// The toggles only change the fields; nothing is saved until Play is pressed.
		GUI.BeginGroup (new Rect (5, 5, 200, 200), string.Empty);
		debug = GUI.Toggle (new Rect (5, 5, 200, 30), debug, "Debug info");
		meters = GUI.Toggle (new Rect(5,40,200,30), meters, "Show meters");
		GUI.EndGroup ();

		if(GUI.Button(new Rect(Screen.width - 60, Screen.height - 50, 50, 40), "Quit")) {
			Application.Quit ();
		}
	}
}

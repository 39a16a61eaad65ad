// Does Unity's part for Safe landing: builds the scenes in code, runs the frames,
// reads the input from standard input and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program {
	public static string sceneName;
	/// <summary>
	/// Load and Frame send every message in this list's order, so the order of the Add calls
	/// decides which object acts first.
	/// </summary>
	public static List<GameObject> scene = new List<GameObject>();

	static GameObject Add(string name) {
		GameObject o = new GameObject(name);
		scene.Add(o);
		return o;
	}

	/// <summary>
	/// Any name other than game, menu or score builds the Fail scene, for example "fail".
	/// </summary>
	public static void Load(string name) {
		Application.loading = null;
		GUI.drawn.Clear();
		scene.Clear();
		sceneName = name;
		if(name == "game") {
			GameObject plane = Add("plane");
			plane.transform.position = new Vector3(0, 10, 0);
			// Gives the plane one child transform, so GetChild(0) on it finds an entry.
			plane.transform.children.Add(new Transform());
			plane.AddComponent<Rigidbody>();
			plane.AddComponent<Plane>();
			GameObject camera = Add("camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<CameraFollow>().target = plane;
			Add("ground").AddComponent<GroundFollow>().target = plane;
		} else if(name == "menu") {
			Add(name).AddComponent<MainMenu>();
		} else if(name == "score") {
			Add(name).AddComponent<Score>();
		} else {
			Add(name).AddComponent<Fail>();
		}
		// Every object gets Awake before any gets Start, so a Start can rely on all the Awake work
		// being done.
		foreach(GameObject o in scene) o.SendMessage("Awake");
		foreach(GameObject o in scene) o.SendMessage("Start");
	}

	/// <summary>
	/// Within a frame, physics steps after FixedUpdate, and GUI is drawn last. The click is cleared
	/// after OnGUI, so it lasts one frame. A requested scene loads only after the old scene has
	/// finished the whole frame.
	/// </summary>
	public static void Frame() {
		Time.time += Time.fixedDeltaTime;
		GUI.drawn.Clear();
		foreach(GameObject o in scene) o.SendMessage("FixedUpdate");
		foreach(GameObject o in scene) o.GetComponent<Rigidbody>()?.Step();
		foreach(GameObject o in scene) o.SendMessage("Update");
		foreach(GameObject o in scene) o.SendMessage("OnGUI");
		GUI.clicked = null;
		if(Application.loading != null) {
			Load(Application.loading);
		}
	}

	// Each line is "N [key ...]", N frames holding those keys, or the label of a control to click.
	static void Main() {
		Load("menu");
		// Starting at "1" runs one frame and prints the menu before the first read. The loop ends
		// at end of input or on quit.
		for(string line = "1"; line != null && !Application.quit; line = Console.ReadLine()) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// "3 UpArrow" runs 3 frames holding UpArrow. Any other line clicks that text for one
			// frame, so a blank line clicks "".
			if(words.Length > 0 && int.TryParse(words[0], out int frames)) {
				Input.held = words.Skip(1).Select(Enum.Parse<KeyCode>).ToHashSet();
			} else {
				frames = 1;
				GUI.clicked = line;
			}
			for(int i = 0; i < frames && !Application.quit; i++) {
				Frame();
			}
			Input.held.Clear();
			Console.WriteLine($"-- {sceneName} at {Time.time:0.00} s");
			foreach(GameObject o in scene) Console.WriteLine($"{o.name} {o.transform.position} angle {o.transform.eulerAngles.z:0.0}");
			if(sceneName == "game") Console.WriteLine($"camera size {Camera.mainCamera.orthographicSize:0.0}");
			foreach(string drawn in GUI.drawn) Console.WriteLine(drawn);
		}
	}
}

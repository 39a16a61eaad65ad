/*
 * Drives the game the way the example program does, through Program.Load, Program.Frame, the held
 * keys and GUI.clicked, and checks the menu, flight, camera follow, scoring and fail screens. The
 * helpers either hold keys for a run of frames, click one label for a single frame, or look for
 * text at the end of a drawn GUI line. Play goes from the menu into the game, then runs one more
 * frame so that the game scene has drawn its GUI. Land builds on Play and sets the plane's state
 * by hand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share static state, so all the tests stay in this one class and run one at a time.
public class GameTests {
	/// <summary>
	/// Valid only while the game scene is loaded, where Load adds the plane first, then the camera,
	/// then the ground.
	/// </summary>
	static GameObject plane => Program.scene[0];
	static Rigidbody body => plane.GetComponent<Rigidbody>();

	static void Run(int frames, params KeyCode[] keys) {
		Input.held = new HashSet<KeyCode>(keys);
		for(int i = 0; i < frames; i++) Program.Frame();
		Input.held.Clear();
	}

	static void Click(string label) {
		GUI.clicked = label;
		Program.Frame();
	}

	/// <summary>
	/// Drawn lines begin with the control kind and its rectangle, so only the end of a line is
	/// matched.
	/// </summary>
	static bool Shows(string text) => GUI.drawn.Any(line => line.EndsWith(text));

	static void Play(params string[] toggles) {
		Program.Load("menu");
		foreach(string toggle in toggles) Click(toggle);
		Click("Play it!");
		Run(1);
	}

	// Touches down at x on the ground line at that speed, sink and nose angle, then waits out the five seconds.
	static int Land(float x, float speed, float sink, float angle = 0) {
		// Play leaves the game scene one frame in before the plane is placed.
		Play();
		plane.transform.position = new Vector3(x, 0, 0);
		plane.transform.eulerAngles = new Vector3(0, 0, angle);
		body.velocity = new Vector3(speed, -sink, 0);
		// 260 frames of 0.02 s is 5.2 s.
		Run(260);
		return PlayerPrefs.GetInt("score");
	}

	[Fact]
	public void MenuStoresTogglesPlaysAndQuits() {
		Play("Debug info");
		Assert.Equal("game", Program.sceneName);
		// Play("Debug info") clicks that toggle once, and the test expects debug at 1 and meters
		// at 0.
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("debug"), PlayerPrefs.GetInt("meters")));
		Assert.Contains(GUI.drawn, line => line.Contains("Velocity: "));
		Assert.DoesNotContain(GUI.drawn, line => line.Contains("Textures/"));
		Play("Show meters");
		Assert.Equal((0, 1), (PlayerPrefs.GetInt("debug"), PlayerPrefs.GetInt("meters")));
		Assert.DoesNotContain(GUI.drawn, line => line.Contains("Velocity: "));
		Assert.True(Shows("Textures/target") && Shows("Textures/height") && Shows("Textures/strip"));
		Program.Load("menu");
		Click("Quit");
		Assert.True(Application.quit);
	}

	[Fact]
	public void ThrottleSpeedsUpToMaxSpeedAndSlowPlaneStalls() {
		Play();
		float speed = body.velocity.x;
		Run(1, KeyCode.UpArrow);
		float throttled = body.velocity.x - speed;
		speed = body.velocity.x;
		Run(1);
		Assert.True(throttled > body.velocity.x - speed);
		body.velocity = new Vector3(150, 0, 0);
		Run(1);
		// A single frame starting at 150 must come out at exactly 100.
		Assert.Equal(100, body.velocity.x);
		Assert.False(Shows("Stall!!"));
		body.velocity = new Vector3(1, 0, 0);
		Run(1);
		Assert.True(Shows("Stall!!"));
		Click("Menu");
		Assert.Equal("menu", Program.sceneName);
	}

	[Fact]
	public void CameraAndGroundFollowThePlane() {
		Play();
		foreach(float height in new float[] { 20, 5, 1 }) {
			plane.transform.position = new Vector3(30, height, 0);
			Run(1);
			Vector3 at = plane.transform.position;
			Assert.Equal(new Vector3(at.x, at.y, -10), Program.scene[1].transform.position);
			// With heights 20, 5 and 1, the size is expected to be clamped to 10, about 5 and 3.
			Assert.Equal(System.Math.Clamp(at.y, 3, 10), Camera.mainCamera.orthographicSize);
			Assert.Equal(new Vector3(at.x, 0, 0), Program.scene[2].transform.position);
		}
	}

	[Fact]
	public void SoftLandingScoresMoreTheSofterItIs() {
		int hard = Land(0, 20, 0.5f);
		Assert.Equal("score", Program.sceneName);
		int soft = Land(0, 20, 0.1f);
		Assert.True(soft > hard);
		// The same soft landing with the nose at -2 degrees must score lower.
		Assert.True(Land(0, 20, 0.1f, -2) < soft);
		Assert.Equal("score", Program.sceneName);
		Assert.True(Shows($"You got {PlayerPrefs.GetInt("score")} points!"));
		Click("Play again");
		Assert.Equal("game", Program.sceneName);
	}

	[Theory]
	[InlineData(0, 20, 3, "You landed too hard.")]
	[InlineData(0, 30, 0.1f, "You landed too hard.")]
	[InlineData(1100, 20, 0.1f, "Landing strip ended before you landed.")]
	public void FailScreenSaysWhy(float x, float speed, float sink, string why) {
		Land(x, speed, sink);
		Assert.Equal("fail", Program.sceneName);
		Assert.True(Shows(why));
		Click("Play again");
		Assert.Equal("game", Program.sceneName);
	}
}

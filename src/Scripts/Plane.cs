/*
 * Simulates a randomly built plane flown with the arrow keys, then hands the outcome to other
 * scenes through PlayerPrefs. Start rolls a mass and derives engine power, wing size, drag and
 * stall speed from it, then scales the body and its first child to match. FixedUpdate applies
 * thrust and torque while throttling is allowed and adds lift above stall speed, while Update caps
 * speed, pins the plane to z = 0 and decides when to load the score or fail scene. A collision
 * records the impact speed and angle and turns off throttling for the rest of the flight.
 */
using UnityEngine;

public class Plane : MonoBehaviour {
	System.Random rand = new System.Random();
	bool canThrottle = true;
	int score = 0;
	float collisionMagnitudeY = 0;
	float collisionMagnitudeX = 0;
	float liftForce = 0;
	float stallSpeed = 0;
	float landingTime = 0;
	float landingAngle = 0;
	float airSpeed = 20;
	float maxSpeed = 100;
	float maxAngleOfAttack = 0.7f;
	float maxForce = 1000;
	float enginePower = 10;
	float mass = 10;
	float wingSizeX = 7;
	float wingSizeZ = 1.2f;
	float airResistance = 0.1f;
	float turnSpeed = 4;
	string statusBoxText = string.Empty;
	public float maxLandingSpeedX = 25, maxLandingSpeedY = 0.7f, stripLength = 1024, maxLandingAngle = 10;
	Texture2D targetBox;
	Texture2D heightBox;
	Texture2D stripBox;
	void Start () {
		targetBox = (Texture2D)Resources.Load("Textures/target");
		heightBox = (Texture2D)Resources.Load("Textures/height");
		stripBox = (Texture2D)Resources.Load("Textures/strip");
		canThrottle = true;
		// Mass falls in [20, 100); for mass 50, enginePower is 10–20, wingSizeX 3–5.5, wingSizeZ
		// 2–2.5, drag 0.25 and stall speed 5.
		mass = (float)rand.NextDouble() * 80 + 20;
		enginePower = (float)rand.NextDouble() * mass / 5 + 10;
		wingSizeX = (float)rand.NextDouble() * mass / 20 + 3;
		wingSizeZ = (float)rand.NextDouble() * mass / 100 + 2;
		airResistance = mass / 200;
		stallSpeed = mass / 10;
		rigidbody.velocity = new Vector3 (20, 0, 0);
		rigidbody.drag = airResistance;
		rigidbody.mass = mass;
		float randX = (float)rand.NextDouble() * 2 + 1; //Between 1 and 3.
		float randY = 10 - randX; //So randX + randY equals 10.
		// With mass 50 and randX 2, the body scales to about 2.67 on x and 0.67 on y, so heavier
		// planes are drawn larger.
		transform.localScale = new Vector3(mass / 10 * randY / 15, mass / 10 * randX / 15, transform.localScale.z);
		transform.GetChild (0).transform.localScale = new Vector3(wingSizeX / 15, transform.GetChild (0).transform.localScale.y, wingSizeZ / 4);
		//Because it is a child of the plane and like maths and shit.
	}

	void Update () {
		// airSpeed is the x velocity here, but CalculateLift overwrites it, so the stall test and
		// stall warning read whichever was written last.
		airSpeed = rigidbody.velocity.x;
		// Only x is capped; when the cap hits, the z velocity is also set to zero.
		if(rigidbody.velocity.x >= maxSpeed) {
			rigidbody.velocity = new Vector3(maxSpeed, rigidbody.velocity.y, 0);
		}
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);

		// The flight ends when the plane stops, or five seconds after a collision that did not
		// fail.
		if(rigidbody.velocity == Vector3.zero
		   || (!canThrottle && (landingTime + 5 < Time.time))) {
			// Probably crashed and not going to continue... Go to Score scene.
			float multiplier = 0;
			// The penalty is the distance from 3 degrees, so after subtracting from 10 an angle of
			// 3 gives 10, 0 gives 7, 5 gives 8 and -2 gives 5.
			if(landingAngle < 0) {
				multiplier = Mathf.Abs(landingAngle) + 3;
			} else if(landingAngle < 3 && landingAngle >= 0) {
				multiplier = 3 - landingAngle;
			} else {
				multiplier = landingAngle - 3;
			}
			multiplier = 10 - multiplier;
			Debug.Log("Score multiplier: " + multiplier);
			// Stopping earlier on x and a softer vertical impact both raise the score; multiplier
			// 8, x 1000 and impact -0.5 give 8 * 2000 / 0.5 = 32000.
			score = (int) (multiplier * ((3000 - transform.position.x) / Mathf.Abs(collisionMagnitudeY)));
			PlayerPrefs.SetInt("score", score);
			Application.LoadLevel("score");
		}

		// Passing stripLength loads the fail scene with landingFail 0, the strip-ended message.
		if(transform.position.x > stripLength) {
			PlayerPrefs.SetInt("landingFail", 0);
			Application.LoadLevel("fail");
		}
	}

	void CalculateLift() {
		// Removes the velocity component along transform.forward, so only the in-plane part feeds
		// lift.
		Vector3 realVelocity = rigidbody.velocity;
		realVelocity -= Vector3.Project(realVelocity, transform.forward);
		// I don't know why there is foward velocity anyway so just ignore it.
		airSpeed = realVelocity.magnitude;
		// Dot product of unit velocity with the plane's down axis, between -1 and 1; beyond
		// ±maxAngleOfAttack it is zeroed, giving no lift.
		float angleOfAttack = Vector3.Dot(realVelocity.normalized, transform.up.normalized * -1);
		//The angle between the velocity vector and the wing vector.

		if (angleOfAttack < -maxAngleOfAttack || angleOfAttack > maxAngleOfAttack) {
			// The plane is probably now flying backwards.
			angleOfAttack = 0;
			// These are translated to zero to prevent some dirty hacks cause by faster acceleration with wrong velocity.
		}

		float liftCoefficient = wingSizeX * wingSizeZ * 0.645f; // 0.645? WTF?
		// With airSpeed 30 and wings 5 by 2.2, the coefficient is 7.095 and an angle of 0.2 gives
		// a lift of about 42.6, later clamped to ±maxForce.
		liftForce = airSpeed * liftCoefficient * angleOfAttack; // Lift = cl* p * A * V^2 / 2.
		if(liftForce > maxForce) {
			liftForce = maxForce;
		}
		if(liftForce < -maxForce) {
			liftForce = -maxForce;
		}
		// Applied as an impulse along the plane's up axis on every physics step that passes the
		// stall check.
		rigidbody.AddForceAtPosition (liftForce * transform.up, transform.position, ForceMode.Impulse);
	}

	void FixedUpdate () {
		// After any collision canThrottle is false, so the arrow keys stop having an effect.
		if(canThrottle) {
			if(Input.GetKey (KeyCode.UpArrow)) {
				rigidbody.AddForce (enginePower, 0, 0, ForceMode.Impulse);
			}
			if(Input.GetKey (KeyCode.RightArrow)) {
				rigidbody.AddTorque (0, 0, -turnSpeed);
			}
			if(Input.GetKey (KeyCode.LeftArrow)) {
				rigidbody.AddTorque (0, 0, turnSpeed);
			}
		}
		// Below stall speed no lift is added, leaving only gravity and drag.
		if(airSpeed > stallSpeed) {
			CalculateLift ();
		}
	}

	void OnCollisionEnter (Collision collision) {
		collisionMagnitudeY = collision.relativeVelocity.y;
		collisionMagnitudeX = collision.relativeVelocity.x;
		landingTime = Time.time;
		// eulerAngles.z runs from 0 to 360; shifting it so 350 becomes -10 lets the angle tests
		// treat nose-down as negative.
		landingAngle = transform.eulerAngles.z;
		if(landingAngle > 180) {
			landingAngle -= 360;
		}
		canThrottle = false;
		// With the defaults, a vertical relative velocity of 0.7 or more, an x below -25 or a tilt
		// beyond 10 degrees counts as a crash.
		if (collisionMagnitudeY >= maxLandingSpeedY || collisionMagnitudeX < -maxLandingSpeedX || Mathf.Abs(landingAngle) > maxLandingAngle) {
			PlayerPrefs.SetInt("landingFail", 1); // You landed too hard.
			Application.LoadLevel("fail");
		}
	}
	
	void OnGUI () {
		// Built on every GUI call, even when debug text is off.
		statusBoxText = "Velocity: " + rigidbody.velocity + "\nPostition: " + transform.position + "\nDrag: " + rigidbody.drag
			+ "\nLift: " + liftForce + "\nPlane angle: " + transform.eulerAngles.z
			+ "\n\nCollision magnitude Y: "+ collisionMagnitudeY + "\nCollision magnitude X: " + collisionMagnitudeX
			+ "\n\nEngine power: " + enginePower + "\nMass: " + mass
			+ "\n\nWing size x: " + wingSizeX + "\nWing size z: " + wingSizeZ
			+ "\n\nStall speed: " + stallSpeed + "\n";
		if(PlayerPrefs.GetInt("debug") == 1) {
			GUI.Label (new Rect (0, 30, 300, 400), statusBoxText);
		}

		if(PlayerPrefs.GetInt("meters") == 1) {
			GUI.BeginGroup (new Rect (4, Screen.height - 132, 128, 128), targetBox);
			// The horizontal line rises 3 px per unit of x speed, so 20 sits 60 px above the
			// bottom; the vertical line sits at 64 + 32 times the y speed.
			GUI.Box (new Rect(0, 128 - rigidbody.velocity.x*3, 128, 0), string.Empty); // Should be horizontal, but lol we draw it upside down.
			GUI.Box (new Rect(rigidbody.velocity.y * 32 + 64, 0, 0, 128), string.Empty);
			GUI.EndGroup();

			GUI.BeginGroup (new Rect (136, Screen.height - 132, 32, 128), heightBox);
			// The height line rises 6 px per unit of altitude.
			GUI.Box (new Rect(0, 128 - transform.position.y*6, 32, 0), string.Empty);
			GUI.EndGroup();

			GUI.BeginGroup (new Rect (Screen.width / 2 - 256, Screen.height - 35, 512, 32), stripBox);
			// x / 2 pixels across the 512-wide strip, so the default stripLength of 1024 spans the
			// full width.
			GUI.Box (new Rect(transform.position.x / 2, 0, 0, 32), string.Empty);
			GUI.EndGroup();
		}
		if(GUI.Button(new Rect(Screen.width - 60, Screen.height - 50, 50, 40), "Menu")) {
			Application.LoadLevel ("menu");
		}
		// The stall warning shows only while still in flight, before any collision.
		if(airSpeed < stallSpeed && canThrottle) {
			GUI.BeginGroup (new Rect (Screen.width / 2 - 100, 50, 200, 50), string.Empty);
			GUI.Box(new Rect(0,0,200,50), "Stall!!");
			GUI.EndGroup ();
		}
	}
}

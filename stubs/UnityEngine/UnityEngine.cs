// A stand-in for Unity's UnityEngine, not the engine: only the members that src/Scripts calls,
// with the plain 2D physics, messages and text GUI that the engine does for them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => (float)Math.Sqrt(Dot(this, this));
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Project(Vector3 v, Vector3 normal) => normal * (Dot(v, normal) / Dot(normal, normal));
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *(float f, Vector3 a) => a * f;
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => 0;
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class GameObject {
		public string name;
		public Transform transform = new Transform();
		List<Component> components = new List<Component>();
		public GameObject(string name) { this.name = name; }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
		// Calls the method of that name on each component, private ones too, as Unity does.
		public void SendMessage(string methodName, object value = null) {
			foreach(Component c in components) {
				// A component without the method is skipped silently, while Unity by default logs
				// an error when no component receives the message.
				c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, value == null ? null : new[] { value });
			}
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	}

	public class MonoBehaviour : Component { }

	public class Transform {
		public Vector3 position, eulerAngles, localScale = new Vector3(1, 1, 1);
		public List<Transform> children = new List<Transform>();
		public Transform transform => this;
		public Transform GetChild(int index) => children[index];
		public Vector3 up => new Vector3((float)-Math.Sin(eulerAngles.z * Math.PI / 180), (float)Math.Cos(eulerAngles.z * Math.PI / 180), 0);
		public Vector3 forward => new Vector3(0, 0, 1);
	}

	public enum ForceMode { Impulse }

	public class Collision {
		public Vector3 relativeVelocity;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag, mass = 1, angularVelocity;
		bool grounded;
		public void AddForce(float x, float y, float z, ForceMode mode) => velocity += new Vector3(x, y, z) * (1 / mass);
		/// <summary>
		/// The position is ignored here, so no torque comes of it, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => AddForce(force.x, force.y, force.z, mode);
		/// <summary>
		/// Only z is used, and it is divided by mass rather than by the inertia, unlike Unity.
		/// </summary>
		public void AddTorque(float x, float y, float z) => angularVelocity += z * Time.fixedDeltaTime / mass;
		// One physics step in the x-y plane; the ground is the line y = 0.
		public void Step() {
			velocity.y -= 9.81f * Time.fixedDeltaTime;
			velocity = velocity * (1 - drag * Time.fixedDeltaTime);
			transform.position += velocity * Time.fixedDeltaTime;
			transform.eulerAngles.z = ((transform.eulerAngles.z + angularVelocity * Time.fixedDeltaTime * 180 / (float)Math.PI) % 360 + 360) % 360;
			if(transform.position.y > 0) {
				grounded = false;
				return;
			}
			Collision collision = new Collision { relativeVelocity = velocity * -1 };
			transform.position.y = 0;
			velocity.y = 0;
			angularVelocity = 0;
			if(!grounded) {
				grounded = true;
				gameObject.SendMessage("OnCollisionEnter", collision);
			}
		}
	}

	public class Camera : Component {
		public static Camera mainCamera;
		public float orthographicSize = 5;
		public Camera() { mainCamera = this; }
	}

	public class Texture2D {
		public string name;
	}

	public static class Resources {
		public static object Load(string path) => File.Exists(Path.Combine(AppContext.BaseDirectory, "src/Resources", path + ".png")) ? new Texture2D { name = path } : null;
	}

	public enum KeyCode { UpArrow, LeftArrow, RightArrow }

	public static class Input {
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => held.Contains(key);
	}

	public static class Time {
		public static float time, fixedDeltaTime = 0.02f;
	}

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Screen {
		/// <summary>
		/// A fixed size here, while in Unity it is the current window's size.
		/// </summary>
		public static int width = 800, height = 600;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept only in memory for this run, whereas Unity writes these values to disk.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public static class Application {
		public static string loading;
		public static bool quit;
		public static void LoadLevel(string name) => loading = name;
		public static void Quit() => quit = true;
	}

	// Draws each control as a line of text; a click is the label that the user clicked in this frame.
	public static class GUI {
		public static List<string> drawn = new List<string>();
		public static string clicked;
		static float groupX, groupY;
		static void Draw(string kind, Rect r, string text) => drawn.Add($"{kind} ({groupX + r.x:0}, {groupY + r.y:0}, {r.width:0}, {r.height:0}) {text}");
		public static void BeginGroup(Rect r, string text) {
			Draw("Group", r, text);
			groupX = r.x;
			groupY = r.y;
		}
		public static void BeginGroup(Rect r, Texture2D image) => BeginGroup(r, image?.name);
		/// <summary>
		/// Resets the offset to zero instead of popping back to the outer group, so nested groups
		/// do not add up as they do in Unity.
		/// </summary>
		public static void EndGroup() => groupX = groupY = 0;
		public static void Box(Rect r, string text) => Draw("Box", r, text);
		public static void Label(Rect r, string text) => Draw("Label", r, text);
		public static bool Button(Rect r, string text) {
			Draw("Button", r, text);
			return text == clicked;
		}
		public static bool Toggle(Rect r, bool value, string text) {
			value = value != (text == clicked);
			Draw("Toggle", r, (value ? "[x] " : "[ ] ") + text);
			return value;
		}
	}
}

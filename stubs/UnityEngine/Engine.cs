// Stand-in for the Unity engine: the scene's objects, keys and coroutines, and the engine's own
// frame loop that runs the scripts (Start, Update, coroutines, gravity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	// The host's side: each call of Frame runs one frame of fixed length with the keys pressed in it.
	public static class Engine {
		public const float FrameTime = 0.02f;
		internal static List<Component> components = new List<Component> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static KeyCode[] keys = new KeyCode[0];
		internal static int frame;

		// A new scene starts here: the objects of an earlier one are forgotten.
		public static void Reset() {
			components.Clear ();
			coroutines.Clear ();
			frame = 0;
		}

		public static void Frame(params KeyCode[] pressed) {
			keys = pressed;
			frame++;
			foreach (Rigidbody body in components.OfType<Rigidbody> ()) {
				if (body.useGravity) body.velocity = new Vector3 (body.velocity.x, body.velocity.y - 9.81f * FrameTime, body.velocity.z);
				body.transform.position = body.transform.position + body.velocity * FrameTime;
			}
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				if (!behaviour.started) {
					behaviour.started = true;
					behaviour.Call ("Start");
				}
				behaviour.Call ("Update");
			}
			foreach (Coroutine coroutine in coroutines.ToList ()) {
				if (coroutine.due <= frame) coroutine.Next ();
			}
			keys = new KeyCode[0];
		}
	}

	internal class Coroutine {
		internal IEnumerator routine;
		internal int due;

		// Runs up to the next yield; a WaitForSeconds holds it for that many frames' time, any other yield one frame.
		internal void Next() {
			if (!routine.MoveNext ()) Engine.coroutines.Remove (this);
			else if (routine.Current is WaitForSeconds wait) due = Engine.frame + (int)Math.Round (wait.seconds / Engine.FrameTime);
			else due = Engine.frame + 1;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class GameObject {
		public string name;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			Engine.components.Add (component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T> ().FirstOrDefault (); }

		// Itself first, then its children.
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T> ().FirstOrDefault (); }

		public T[] GetComponentsInChildren<T>() {
			return components.OfType<T> ().Concat (transform.children.SelectMany (child => child.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		internal void Call(string method) {
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
		}

		// The stand-in for the screen and the speakers: a console line for each change that a person would see or hear.
		protected void Show(string change) { Console.WriteLine (gameObject.name + ": " + change); }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		Transform parent;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent(Transform parent) {
			this.parent = parent;
			parent.children.Add (this);
		}

		// Calls the named method, private ones too, on every component of this GameObject.
		public void SendMessage(string methodName) {
			foreach (Component component in gameObject.components) component.Call (methodName);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine { routine = routine };
			Engine.coroutines.Add (coroutine);
			coroutine.Next ();
		}
	}

	// A letter or digit key has its character's code.
	public enum KeyCode { Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains (key); }

		// A one-character name is that character's key.
		public static bool GetKeyDown(string name) { return name.Length == 1 && GetKeyDown ((KeyCode)name[0]); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine (message); }
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static Vector3 insideUnitSphere {
			get {
				Vector3 point;
				do point = new Vector3 (next (), next (), next ());
				while (point.x * point.x + point.y * point.y + point.z * point.z > 1f);
				return point;
			}
		}

		static float next() { return (float)random.NextDouble () * 2f - 1f; }
	}
}

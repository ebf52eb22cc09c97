// Stand-in for the Unity engine: the values, assets and components that the scripts use. What a
// person would see or hear is written as a console line naming its GameObject.
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator *(Vector3 v, float f) { return new Vector3 (v.x * f, v.y * f, v.z * f); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color green { get { return new Color (0f, 1f, 0f, 1f); } }
		public static Color red { get { return new Color (1f, 0f, 0f, 1f); } }

		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public class AudioClip {
		public string name;
	}

	public class Texture2D {
	}

	public class Material {
		public Color color;
	}

	public class TextMesh : Component {
		string shownText = string.Empty;
		Color shownColor;

		public string text {
			get { return shownText; }
			set { if (value != shownText) Show ("text \"" + value + "\""); shownText = value; }
		}

		public Color color {
			get { return shownColor; }
			set { if (!value.Equals (shownColor)) Show ("color " + value); shownColor = value; }
		}
	}

	public class Renderer : Component {
		bool shown = true;

		public bool enabled {
			get { return shown; }
			set { if (value != shown) Show (value ? "shown" : "hidden"); shown = value; }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1f;
		/// <summary>
		/// Stays true after Play until Stop is called, since a clip here has no length; in Unity
		/// isPlaying turns false by itself once a non-looping clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play() { Show ("plays " + clip.name); isPlaying = true; }
		public void Stop() { if (isPlaying) Show ("stops"); isPlaying = false; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play() { if (!isPlaying) Show ("starts"); isPlaying = true; }
		public void Stop() { if (isPlaying) Show ("stops"); isPlaying = false; }
	}

	public class Animator : Component {
		Dictionary<string, bool> flags = new Dictionary<string, bool> ();

		public void SetBool(string name, bool value) { if (value != GetBool (name)) Show (name + " " + value); flags[name] = value; }

		// A trigger that was set reads true.
		public void SetTrigger(string name) { Show ("trigger " + name); flags[name] = true; }

		public bool GetBool(string name) { return flags.TryGetValue (name, out bool value) && value; }
	}

	public class Rigidbody : Component {
		/// <summary>
		/// Starts false in this stub, unlike Unity, where a new Rigidbody uses gravity.
		/// </summary>
		public bool useGravity;
		public Vector3 velocity;
	}
}

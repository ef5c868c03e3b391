// A plain stand-in for the Unity engine, with what the game calls. Application.Frame runs a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static System.Reflection.BindingFlags;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 operator * (Vector3 v, float f) => new Vector3 (v.x * f, v.y * f, v.z * f);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
	}

	public struct Quaternion { public float z, w; }

	public struct Color { public float r, g, b, a; }

	public record WaitForSeconds (float seconds);

	public static class Time { public static float deltaTime, time; }

	public static class Input {
		internal static bool tap;
		/// <summary>
		/// Only button 0 ever reads true here, from the tap flag given to Application.Frame, while
		/// Unity reports real presses of any button.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => button == 0 && tap;
	}

	public static class Random { public static int Range (int min, int max) => System.Random.Shared.Next (min, max); }

	public static class PlayerPrefs {
		public static bool HasKey (string key) => File.Exists (key + ".pref");
		/// <summary>
		/// A missing key throws here, as the file is absent, where Unity returns 0.
		/// </summary>
		public static int GetInt (string key) => int.Parse (File.ReadAllText (key + ".pref"));
		public static void SetInt (string key, int value) => SetString (key, value.ToString ());
		public static void SetString (string key, string value) => File.WriteAllText (key + ".pref", value);
		/// <summary>
		/// Empty here because SetString writes the file at once; Unity's Save writes pending prefs
		/// to disk.
		/// </summary>
		public static void Save () { }
	}

	public static class Application {
		public static Dictionary<string, Action> scenes = new ();
		static string next;
		static HashSet<(Collider2D, Collider2D)> touching = new ();

		public static void LoadLevel (string name) => next = name;

		public static void Frame (float deltaTime, bool tap) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.tap = tap;
			var behaviours = GameObject.all.Where (o => o.active).SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
			var colliders = GameObject.all.SelectMany (o => o.components).OfType<Collider2D> ().ToList ();
			foreach (var a in colliders)
				foreach (var b in colliders)
					if (a != b && (a.Touches (b) ? touching.Add ((a, b)) : touching.Remove ((a, b))))
						foreach (var m in a.gameObject.components.OfType<MonoBehaviour> ())
							m.Call (touching.Contains ((a, b)) ? "OnTriggerEnter2D" : "OnTriggerExit2D", b);
			foreach (var b in behaviours) {
				if (!b.started)
					b.Call ("Start");
				b.started = true;
				b.Call ("Update");
			}
			foreach (var r in MonoBehaviour.routines.ToList ().Where (r => Time.time > r.wake)) {
				MonoBehaviour.routines.Remove (r);
				MonoBehaviour.Run (r.routine);
			}
			if (next != null) {
				GameObject.all.Clear ();
				MonoBehaviour.routines.Clear ();
				scenes[next] ();
				next = null;
			}
		}
	}

	public class GameObject {
		internal static List<GameObject> all = new ();
		internal List<Component> components = new ();
		public string name, tag;
		public bool active = true;
		public Transform transform;
		public GameObject gameObject => this;

		public GameObject (string name) {
			this.name = name;
			all.Add (this);
			transform = AddComponent<Transform> ();
		}

		public T AddComponent<T> () where T : Component, new () {
			var component = new T { gameObject = this };
			components.Add (component);
			(component as MonoBehaviour)?.Call ("Awake");
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public static GameObject Find (string name) => all.FirstOrDefault (o => o.active && o.name == name);
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	// In 2D: one angle about z.
	public class Transform : Component {
		float angle;
		public Vector3 position;
		/// <summary>
		/// Stored but never combined into position or angle here, unlike Unity, where world values
		/// follow the parent.
		/// </summary>
		public Transform parent;
		public Vector3 eulerAngles { get => new Vector3 (0, 0, (angle % 360 + 360) % 360); set => angle = value.z; }
		public Quaternion rotation {
			get => new Quaternion { z = (float) Math.Sin (angle * Math.PI / 360), w = (float) Math.Cos (angle * Math.PI / 360) };
			set => angle = (float) (Math.Atan2 (value.z, value.w) * 360 / Math.PI);
		}
		public void Rotate (Vector3 eulers) => angle += eulers.z;
	}

	public class MonoBehaviour : Component {
		internal static List<(IEnumerator routine, float wake)> routines = new ();
		internal bool started;
		public static void print (object message) => Console.WriteLine (message);
		public void StartCoroutine (IEnumerator routine) => Run (routine);

		internal static void Run (IEnumerator routine) {
			if (routine.MoveNext ())
				routines.Add ((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		internal void Call (string name, params object[] args) => GetType ().GetMethod (name, Instance | Public | NonPublic)?.Invoke (this, args);
	}

	public class Collider2D : Component {
		public float radius;
		public Vector3 offset;

		Vector3 Center () {
			var (s, c) = Math.SinCos (transform.eulerAngles.z * Math.PI / 180);
			return transform.position + new Vector3 ((float) (offset.x * c - offset.y * s), (float) (offset.x * s + offset.y * c), 0);
		}

		internal bool Touches (Collider2D other) {
			var d = Center () - other.Center ();
			return gameObject.active && other.gameObject.active && float.Hypot (d.x, d.y) < radius + other.radius;
		}
	}

	public class Camera : Component {
		public static Camera main => GameObject.all.FirstOrDefault (o => o.tag == "MainCamera")?.GetComponent<Camera> ();
	}

	public class SpriteRenderer : Component { public Color color; }

	public class AudioSource : Component {
		/// <summary>
		/// Prints the object's name instead of playing a clip.
		/// </summary>
		public void Play () => Console.WriteLine ("sound: " + gameObject.name);
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
}

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static void Show () => Console.WriteLine ("ad shown");
	}
}

// Stand-in for the Unity engine, which can't run here: only what the scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine {
	public class Object {
		public string name;

		public static void Destroy (Object obj) {
			// Destroys at once, handles only GameObjects and sends only OnDisable. Unity defers
			// destruction to the end of the frame, also destroys components and sends OnDestroy.
			if(obj is GameObject go && GameObject.scene.Remove(go)) {
				go.SendMessage("OnDisable");
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		// Routines waiting for the frame's end, for the host.
		public static List<IEnumerator> waiting = new List<IEnumerator>();
		/// <summary>
		/// Returns nothing, where Unity returns a Coroutine. Nothing resumes the routine on its
		/// own; only the host's single pass over waiting does.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) { if(routine.MoveNext()) waiting.Add(routine); }
	}

	public class WaitForEndOfFrame { }
	public class Transform : Component { public Vector3 position; }

	public class GameObject : Object {
		// The objects of the scene, for the host.
		public static List<GameObject> scene = new List<GameObject>();
		List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return (T) components.Find(c => c is T);
		}

		public void SetActive (bool value) { activeSelf = value; }

		public void SendMessage (string methodName) {
			foreach(Component component in components.ToArray()) {
				// With no receiver, nothing happens here; Unity's default SendMessage logs an
				// error.
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(method != null) {
					method.Invoke(component, null);
				}
			}
		}

		// No hierarchy here: every object is a root.
		public static GameObject Find (string name) {
			return scene.Find(go => go.activeSelf && go.name == name.TrimStart('/'));
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero = new Vector3(0, 0, 0);
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public override string ToString () { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }

		// A critically damped spring, carrying the velocity between calls.
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime) {
			float omega = 2f / smoothTime;
			float x = omega * Time.deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target;
			Vector3 temp = (velocity + change * omega) * Time.deltaTime;
			velocity = (velocity - temp * omega) * exp;
			// Has no maxSpeed argument and no overshoot check, both of which Unity's SmoothDamp
			// has.
			return target + (change + temp) * exp;
		}
	}

	public static class Time { public static float deltaTime = 1f / 60f; }

	public static class Screen { public static int width, height; }

	// An orthographic camera looking along +z; z is the distance in front of it.
	public class Camera : Component {
		public float orthographicSize = 5f;
		public float aspect { get { return (float) Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint (Vector3 p) {
			float height = 2f * orthographicSize;
			return transform.position + new Vector3((p.x - 0.5f) * height * aspect, (p.y - 0.5f) * height, p.z);
		}

		public Vector3 WorldToViewportPoint (Vector3 w) {
			float height = 2f * orthographicSize;
			Vector3 d = w - transform.position;
			return new Vector3(d.x / (height * aspect) + 0.5f, d.y / height + 0.5f, d.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range (int min, int max) { return random.Next(min, max); }
		public static float Range (float min, float max) { return min + (float) random.NextDouble() * (max - min); }
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		public static KeyCode keyDown = KeyCode.None;
		public static bool GetKeyDown (KeyCode key) { return key == keyDown; }
	}

	public static class Application {
		public static string loadedLevelName;
		public static string persistentDataPath { get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "persistentData")).FullName; } }
		/// <summary>
		/// Only records the name; no scene is loaded and no objects change.
		/// </summary>
		public static void LoadLevel (string name) { loadedLevelName = name; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt (string key, int defaultValue) { return values.TryGetValue(key, out int value) ? value : defaultValue; }
		/// <summary>
		/// Values live in memory for the process only; Unity saves them to disk.
		/// </summary>
		public static void SetInt (string key, int value) { values[key] = value; }
	}

	public class AudioSource : Component {
		public bool isPlaying;
		/// <summary>
		/// Once set, isPlaying stays true here; in Unity it is read-only and turns false when the
		/// clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
	}

	// For the Google Play games service, which only logs here.
	public static class Social {
		public static void ShowLeaderboardUI () { Debug.Log("Social ShowLeaderboardUI: the leaderboard was asked for"); }
	}

	public struct Rect {
		/// <summary>
		/// The arguments are ignored.
		/// </summary>
		public Rect (float x, float y, float width, float height) { }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object {
		// True while the host draws the frame: only then can the screen be read.
		public static bool frameDrawn;
		int width, height;
		byte[] pixels;

		public Texture2D (int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		// There is no screen here, so the pixels stay blank.
		public void ReadPixels (Rect source, int destX, int destY, bool recalculateMipMaps) {
			if(!frameDrawn) throw new InvalidOperationException("ReadPixels outside the drawing frame");
		}

		public byte[] EncodeToPNG () {
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}

	// The Android bridge: each call is logged and kept on the object.
	public class AndroidJavaObject {
		string className;
		List<string> calls = new List<string>();

		public AndroidJavaObject (string className) { this.className = className; }

		public void Call (string methodName, params object[] args) { Call<object>(methodName, args); }
		public T Call<T> (string methodName, params object[] args) { return Answer<T>(methodName + "(" + string.Join(", ", args) + ")"); }
		public T CallStatic<T> (string methodName, params object[] args) { return Call<T>(methodName, args); }
		public T GetStatic<T> (string fieldName) { return Answer<T>(fieldName); }

		T Answer<T> (string member) {
			Debug.Log("Android " + className + "." + member);
			calls.Add(member);
			// A static string field answers with its class-qualified name.
			return (T) (typeof(T) == typeof(string) ? className + "." + member : (object) new AndroidJavaObject(className + "." + member));
		}

		public override string ToString () { return className + (calls.Count > 0 ? " {" + string.Join("; ", calls) + "}" : ""); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base(className) { }
	}
}

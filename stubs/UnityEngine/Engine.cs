// Stand-in for the Unity engine's player loop and its static services: no Unity here. Engine is
// the host's side (the scene's roots and the frame); the rest holds what src/ calls, and the keys
// that the host holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> Roots = new List<GameObject>();
		/// <summary>Game time in seconds; it stands still while timeScale is 0.</summary>
		public static float time;
		internal static List<KeyValuePair<float, Object>> due = new List<KeyValuePair<float, Object>>();

		/// <summary>
		/// One frame: Start once on each active MonoBehaviour not yet started, then FixedUpdate
		/// (not while timeScale is 0), then Update; then the delayed Destroys that fall due.
		/// </summary>
		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			if (Time.timeScale != 0) { foreach (MonoBehaviour b in behaviours) { Call(b, "FixedUpdate"); } }
			foreach (MonoBehaviour b in behaviours) { Call(b, "Update"); }
			foreach (KeyValuePair<float, Object> d in due.Where(d => d.Key <= time).ToList()) {
				due.Remove(d);
				Object.Destroy(d.Value);
			}
		}
		static void Call(MonoBehaviour b, string method) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && b.gameObject.activeInHierarchy) { m.Invoke(b, null); }
		}
		/// <summary>The scene's active objects, children included, in order.</summary>
		internal static List<GameObject> Active() {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject root in Roots.ToList()) { Walk(root.transform, found); }
			return found;
		}
		static void Walk(Transform t, List<GameObject> found) {
			if (!t.gameObject.activeSelf) { return; }
			found.Add(t.gameObject);
			foreach (Transform child in t.children) { Walk(child, found); }
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	/// <summary>Assets by path, from a table that the host fills.</summary>
	public static class Resources {
		public static Dictionary<string, Object[]> Assets = new Dictionary<string, Object[]>();
		public static Object Load(string path) { return Assets[path][0]; }
		public static T[] LoadAll<T>(string path) where T : Object { return Assets[path].OfType<T>().ToArray(); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { int value; return ints.TryGetValue(key, out value) ? value : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public enum RuntimePlatform { Android }
	public enum KeyCode { Escape }

	/// <summary>The stand-in plays the game's Android player.</summary>
	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName;
		/// <summary>Records the level and empties the scene; the host builds the level it holds.</summary>
		public static void LoadLevel(string name) {
			loadedLevelName = name;
			Engine.Roots.Clear();
		}
	}

	public static class Input {
		/// <summary>The keys held, set by the host.</summary>
		public static HashSet<KeyCode> Held = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return Held.Contains(key); }
	}

	/// <summary>No sound device: a clip played is printed.</summary>
	public class AudioSource : Component {
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("sound " + clip.name); }
	}
}

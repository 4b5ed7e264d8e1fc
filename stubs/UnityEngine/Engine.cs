// A plain stand-in of the Unity engine for running this game's scripts: the scene, its frame, and the engine's services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>Runs the scene: host/ and the tests call Frame, and Clear before building a scene afresh.</summary>
	public static class Engine {
		internal static int frame, building;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> pending = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float time)> coroutines = new List<(MonoBehaviour, IEnumerator, int, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Start, physics, Update, the Invokes due, the coroutines due, OnDrawGizmos, then the destroyed objects leave.</summary>
		public static void Frame() {
			frame++;
			foreach (MonoBehaviour m in Scripts()) if (m.enabled && !m.started) { m.started = true; Call(m, "Start"); }
			Physics.Step();
			foreach (MonoBehaviour m in Scripts()) if (m.enabled && m.started) Call(m, "Update");
			var due = invokes.Where(i => i.time <= Time.time + 1e-4f).OrderBy(i => i.time).ToList();
			invokes.RemoveAll(due.Contains);
			foreach (var i in due) if (!i.owner.destroyed) Call(i.owner, i.method);
			foreach (var c in coroutines.ToList()) {
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (frame >= c.frame && Time.time >= c.time - 1e-4f) { coroutines.Remove(c); Resume(c.owner, c.routine); }
			}
			Gizmos.Lines.Clear();
			foreach (MonoBehaviour m in Scripts()) Call(m, "OnDrawGizmos");
			foreach (GameObject g in pending.ToList()) Remove(g);
			pending.Clear();
		}

		/// <summary>Empties the scene, so that a test begins afresh.</summary>
		public static void Clear() {
			foreach (GameObject g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
			objects.Clear();
			pending.Clear();
			invokes.Clear();
			coroutines.Clear();
			Physics.touching.Clear();
			frame = 0;
		}

		static List<MonoBehaviour> Scripts() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		static void Remove(GameObject g) {
			foreach (Transform child in g.transform.children.ToList()) Remove(child.gameObject);
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			objects.Remove(g);
			if (!ReferenceEquals(g.transform.parent, null)) g.transform.parent.children.Remove(g.transform);
		}

		/// <summary>An object and its children join the scene and wake.</summary>
		internal static void Enter(GameObject g) {
			g.inScene = true;
			objects.Add(g);
			foreach (Transform child in g.transform.children) Enter(child.gameObject);
			Wake(g);
		}

		/// <summary>Awake runs once for each script of an active object in the scene.</summary>
		internal static void Wake(GameObject g) {
			if (!g.inScene || !g.activeInHierarchy) return;
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
			foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
		}

		/// <summary>Calls a script's method by name, as the engine does its private messages; an exception is written out and ends that call.</summary>
		internal static object Call(MonoBehaviour m, string name, params object[] args) {
			var key = (m.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo method)) methods[key] = method = m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return null;
			try { return method.Invoke(m, args); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); return null; }
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine != null) Resume(owner, routine);
		}

		static void Resume(MonoBehaviour owner, IEnumerator routine) {
			try {
				if (!routine.MoveNext()) return;
			} catch (Exception e) { Console.Error.WriteLine(e); return; }
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			coroutines.Add((owner, routine, frame + 1, wait == null ? 0 : Time.time + wait.seconds));
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>host/ registers each path: a prefab as a builder, art as a list.</summary>
	public static class Resources {
		static readonly Dictionary<string, object> assets = new Dictionary<string, object>();
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
		public static void Add(string path, Func<GameObject> builder) { assets[path] = builder; loaded.Remove(path); }
		public static void Add(string path, params Object[] list) { assets[path] = list; }
		/// <summary>One built copy of the prefab, outside the scene.</summary>
		public static Object Load(string path) {
			if (!loaded.ContainsKey(path) && assets.TryGetValue(path, out object a) && a is Func<GameObject> builder) loaded[path] = Build(builder);
			return loaded.TryGetValue(path, out GameObject g) ? g : null;
		}
		public static T[] LoadAll<T>(string path) where T : Object {
			return assets.TryGetValue(path, out object a) && a is Object[] list ? list.OfType<T>().ToArray() : new T[0];
		}
		/// <summary>What a builder makes is not in the scene and wakes nothing.</summary>
		internal static GameObject Build(Func<GameObject> builder) {
			Engine.building++;
			try {
				GameObject g = builder();
				g.builder = builder;
				return g;
			} finally { Engine.building--; }
		}
	}

	/// <summary>Kept in memory; when PLAYERPREFS names a file, read at first use and written at each SetInt.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> keys;
		static string file { get { return Environment.GetEnvironmentVariable("PLAYERPREFS"); } }
		static Dictionary<string, int> Keys {
			get {
				if (keys == null) {
					keys = new Dictionary<string, int>();
					if (file != null && File.Exists(file))
						foreach (string[] kv in File.ReadAllLines(file).Select(l => l.Split('=')).Where(kv => kv.Length == 2 && int.TryParse(kv[1], out _)))
							keys[kv[0]] = int.Parse(kv[1]);
				}
				return keys;
			}
		}
		public static int GetInt(string key) { return Keys.TryGetValue(key, out int value) ? value : 0; }
		public static void SetInt(string key, int value) {
			Keys[key] = value;
			if (file != null) File.WriteAllLines(file, Keys.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public static class Application {
		/// <summary>There is no store or browser here: the address is written to the console.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };
		/// <summary>A name keeps one number for the run.</summary>
		public static int NameToLayer(string layerName) {
			if (!layers.ContainsKey(layerName)) layers[layerName] = layers.Count;
			return layers[layerName];
		}
	}

	/// <summary>Nothing is drawn: each frame's lines are kept in Lines.</summary>
	public static class Gizmos {
		public static Color color;
		public static readonly List<(Color color, Vector3 from, Vector3 to)> Lines = new List<(Color, Vector3, Vector3)>();
		public static void DrawLine(Vector3 from, Vector3 to) { Lines.Add((color, from, to)); }
	}
}

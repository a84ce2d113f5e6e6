// Host side of the engine stand-in: what Unity's player does around the scripts, not part of Unity's
// API. It keeps the scene's objects, builds a scene from the builder the host registered under its
// name, feeds taps and keys, and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string SceneName { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static NetworkReachability Reachability;
		// What the last frame's OnGUI calls drew.
		public static List<string> Drawn { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static List<string> drawing = new List<string>();
		internal static string pendingScene;
		static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();

		// Everything back to a fresh start: no objects (the old ones destroyed), no saved values, the clock at 0.
		public static void Reset(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
			Time.deltaTime = 0.02f;
			Time.time = 0f;
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			destroys.Clear();
			PlayerPrefs.values.Clear();
			Drawn = new List<string>();
			pendingScene = null;
			QuitRequested = false;
			Reachability = NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		}

		// A prefab asset: an object outside the scene, for Instantiate to copy.
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, false);
		}

		// All objects go, destroyed, static values stay, and the named scene is built.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			destroys.Clear();
			pendingScene = null;
			SceneName = name;
			Console.WriteLine("Scene " + name);
			Scenes[name]();
		}

		// One frame: Awake then Start for new scripts, every Update, every OnGUI, due destroys, then a
		// scene load that a script asked for.
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour s in Scripts(0)) { s.started = 1; Call(s, "Awake"); }
			foreach (MonoBehaviour s in Scripts(1)) { s.started = 2; Call(s, "Start"); }
			foreach (MonoBehaviour s in Scripts(2)) Call(s, "Update");
			drawing = new List<string>();
			foreach (MonoBehaviour s in Scripts(2)) { GUI.skin = new GUISkin(); Call(s, "OnGUI"); }
			Drawn = drawing;
			foreach (KeyValuePair<float, Object> d in destroys.ToArray())
			{
				if (d.Key > Time.time) continue;
				destroys.Remove(d);
				Remove(d.Value);
			}
			Input.down = Input.up = false;
			Input.key = KeyCode.None;
			if (pendingScene != null) LoadScene(pendingScene);
		}

		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds && !QuitRequested; t += Time.deltaTime) Frame();
		}

		// Mouse down at a screen point (y from the bottom) on one frame, up on the next.
		public static void Tap(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.down = true;
			Frame();
			Input.up = true;
			Frame();
		}

		public static void Key(KeyCode key)
		{
			Input.key = key;
			Frame();
		}

		public static void LoadPrefs(string file)
		{
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				int i = line.IndexOf('=');
				if (i > 0) PlayerPrefs.values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}

		public static void SavePrefs(string file)
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in PlayerPrefs.values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(file, lines);
		}

		internal static void DestroyAt(Object obj, float time)
		{
			destroys.Add(new KeyValuePair<float, Object>(time, obj));
		}

		static void Remove(Object obj)
		{
			Component c = obj as Component;
			if (c is Component && !(c is Transform)) { c.gameObject.components.Remove(c); return; }
			GameObject go = c is Component ? c.gameObject : (GameObject)obj;
			foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
			go.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
		}

		static List<MonoBehaviour> Scripts(int started)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).started == started && go.activeInHierarchy) list.Add((MonoBehaviour)c);
			return list;
		}

		static void Call(MonoBehaviour s, string method)
		{
			if (s.gameObject.destroyed || !objects.Contains(s.gameObject)) return;
			MethodInfo m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) m.Invoke(s, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}

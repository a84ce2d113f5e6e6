// Stand-in for the Unity engine (UnityEngine), written for these scripts: only the members they call,
// doing their work on the plain runtime in Engine.cs. Cameras are orthographic and look along +z;
// rotations are kept but not applied to positions, and a renderer or collider is a box of the
// object's scale around its position.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { None, Escape }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public void Normalize()
		{
			float m = (float)Math.Sqrt(x * x + y * y);
			if (m > 1e-5f) { x /= m; y /= m; } else { x = 0; y = 0; }
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F0}, y:{1:F0}, width:{2:F0}, height:{3:F0})", x, y, width, height); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		// Slab test: the distance along the ray to where it enters the box, 0 when it starts inside.
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (d == 0)
				{
					if (o < min[i] || o > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (far < near || far < 0) return false;
			distance = Math.Max(near, 0);
			return true;
		}
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal; distance = -(inNormal.x * inPoint.x + inNormal.y * inPoint.y + inNormal.z * inPoint.z); }
		public float GetDistanceToPoint(Vector3 p) { return normal.x * p.x + normal.y * p.y + normal.z * p.z + distance; }
	}

	public class Object
	{
		public virtual string name { get; set; }
		// Destroyed, and so equal to null, as in Unity.
		internal virtual bool Destroyed { get { return false; } }

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(b, null)) return ReferenceEquals(a, null) || a.Destroyed;
			return ReferenceEquals(a, null) ? b.Destroyed : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			GameObject copy = source.Clone(null, source.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.eulerAngles = rotation.eulerAngles;
			return component == null ? copy : (Object)copy.components[source.components.IndexOf(component)];
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.DestroyAt(obj, Time.time + t); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool Destroyed { get { return gameObject.destroyed || !(this is Transform || gameObject.components.Contains(this)); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class MonoBehaviour : Component
	{
		internal int started;   // 0 new, 1 awake, 2 started
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		internal List<Component> components = new List<Component>();
		internal bool active = true, destroyed;
		internal override bool Destroyed { get { return destroyed; } }

		public GameObject(string name) : this(name, true) { }

		// A prefab asset (inScene false) is not part of the scene: Find and the frames pass it by.
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			if (inScene) Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes here: no OnEnable or OnDisable is called. Unity calls those on the
		/// object's scripts when it is activated or deactivated.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake waits for the next Engine.Frame in this stub. Unity runs Awake inside
			// AddComponent when the object is active.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		// Calls the named method (any visibility, no argument or one) on each script of the object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				if (m == null || m.GetParameters().Length > 1) continue;
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
				found = true;
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Finds an active object by name, or by a path "A/B/C" of names down the hierarchy.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i > 0 && t.parent != null && t.parent.gameObject.name == parts[i - 1])
				{
					t = t.parent;
					i--;
				}
				if (i == 0) return go;
			}
			return null;
		}

		internal GameObject Clone(Transform parent, string newName)
		{
			GameObject copy = new GameObject(newName) { tag = tag, active = active };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.eulerAngles = transform.eulerAngles;
			foreach (Component c in components)
			{
				Component cc = c.Copy();
				cc.gameObject = copy;
				if (cc is MonoBehaviour) ((MonoBehaviour)cc).started = 0;
				copy.components.Add(cc);
			}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Clone(copy.transform, child.gameObject.name);
			return copy;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 d = value - parentTransform.position, s = parentTransform.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		// Keeps the world position, as Unity does when the parent is set.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class Camera : Component
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}

		internal float ViewHeight { get { return orthographicSize * 2f; } }
		internal float ViewWidth { get { return ViewHeight * rect.width * Screen.width / (rect.height * Screen.height); } }

		// Screen pixels (y from the bottom) inside the camera's rect map onto its view; z is the
		// distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float u = (p.x - rect.x * Screen.width) / (rect.width * Screen.width) - 0.5f;
			float v = (p.y - rect.y * Screen.height) / (rect.height * Screen.height) - 0.5f;
			return new Vector3(c.x + u * ViewWidth, c.y + v * ViewHeight, c.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
		}
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class Collider : Component
	{
		internal Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 5f;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public static class Physics
	{
		// The nearest active collider whose box the ray crosses within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (GameObject go in Engine.objects)
			{
				Collider c = go.GetComponent<Collider>();
				float d;
				if (c == null || !go.activeInHierarchy || !c.bounds.IntersectRay(ray, out d) || d > maxDistance || (hit && d >= hitInfo.distance)) continue;
				hitInfo.collider = c;
				hitInfo.distance = d;
				hit = true;
			}
			return hit;
		}
	}

	public static class GeometryUtility
	{
		// Left, right, bottom, top, near and far planes of the camera's box-shaped view, normals inward.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			// Near and far are fixed at 0.3 and 1000 in front of the camera. These are Unity's
			// default clip distances, but Unity reads each camera's own nearClipPlane and
			// farClipPlane.
			Vector3 c = camera.transform.position;
			float w = camera.ViewWidth / 2, h = camera.ViewHeight / 2;
			return new Plane[] {
				new Plane(new Vector3(1, 0, 0), c - new Vector3(w, 0, 0)),
				new Plane(new Vector3(-1, 0, 0), c + new Vector3(w, 0, 0)),
				new Plane(new Vector3(0, 1, 0), c - new Vector3(0, h, 0)),
				new Plane(new Vector3(0, -1, 0), c + new Vector3(0, h, 0)),
				new Plane(new Vector3(0, 0, 1), c + new Vector3(0, 0, 0.3f)),
				new Plane(new Vector3(0, 0, -1), c + new Vector3(0, 0, 1000f)) };
		}

		// False only when the box lies wholly behind one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 lo = bounds.min, hi = bounds.max;
			foreach (Plane p in planes)
			{
				Vector3 v = new Vector3(p.normal.x >= 0 ? hi.x : lo.x, p.normal.y >= 0 ? hi.y : lo.y, p.normal.z >= 0 ? hi.z : lo.z);
				if (p.GetDistanceToPoint(v) < 0) return false;
			}
			return true;
		}
	}

	public static class Input
	{
		internal static bool down, up;
		internal static KeyCode key;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only the left button (0) is ever pressed here, so buttons 1 and 2 always read false,
		/// where Unity reports them too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && key == k; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public static class Application
	{
		public static NetworkReachability internetReachability { get { return Engine.Reachability; } }

		// The machine's user interface language, by its English name.
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				while (c.Parent.Name != string.Empty) c = c.Parent;
				SystemLanguage l;
				return Enum.TryParse(c.EnglishName, out l) ? l : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// The URL is only printed. Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	// Kept in memory; the host loads and saves them (Engine.LoadPrefs, Engine.SavePrefs).
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values = new Dictionary<string, string>();

		public static int GetInt(string key)
		{
			string v;
			int i;
			return values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
		}

		public static float GetFloat(string key)
		{
			string v;
			float f;
			return values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
		}

		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Resources
	{
		// Loads Resources/<path>.prefab beside the build as a prefab asset: a blank object with a unit
		// box collider, since the art is not here. A missing file gives null.
		public static Object Load(string path)
		{
			if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab"))) return null;
			GameObject go = new GameObject(Path.GetFileName(path), false);
			go.AddComponent<Collider>();
			return go;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public class GUISkin
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle button = new GUIStyle();
	}

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public float fixedWidth, fixedHeight;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			fontSize = other.fontSize;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}
	}

	// Immediate-mode GUI: rects count y from the top. What each OnGUI draws is kept in Engine.Drawn.
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Engine.drawing.Add("button " + position + " " + text);
			// The style argument is ignored. The result is true on the frame the mouse goes down
			// inside the rect, with mousePosition's y flipped to count from the top. Unity's
			// GUI.Button instead reports the click when the button is released over it.
			return Input.down && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Engine.drawing.Add("label " + position + " " + text);
		}
	}
}

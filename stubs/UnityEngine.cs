// Stand-in for the Unity engine, not the engine: no rendering, no real physics (colliders reach their radius).
// Engine keeps the live objects, runs frames for the host and keeps what is printed and drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public record Drawn(string kind, Rect rect, string text, string style)
	{
		public override string ToString() => kind + " " + rect + " \"" + text.Replace("\n", "\\n") + "\" " + style;
	}

	public static class Engine
	{
		public static readonly List<GameObject> live = new List<GameObject>();
		public static readonly List<string> said = new List<string>();
		public static readonly List<Drawn> drawn = new List<Drawn>();
		public static bool quit;
		internal static readonly List<string> levels = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<(MonoBehaviour b, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
		internal static string loading;
		internal static float time;

		public static void Say(string line)
		{
			said.Add(line);
			Console.WriteLine(line);
		}

		public static void AddScene(string name, Action build)
		{
			levels.Add(name);
			scenes[name] = build;
		}

		public static void Reset()
		{
			live.ToList().ForEach(Kill);
			said.Clear(); drawn.Clear(); levels.Clear(); scenes.Clear(); doomed.Clear(); invokes.Clear(); touching.Clear();
			quit = false; loading = null; time = 0;
		}

		public static void Live(params GameObject[] roots)
		{
			List<GameObject> all = roots.SelectMany(r => r.Tree()).ToList();
			live.AddRange(all);
			// Awake runs for every behaviour, including disabled ones and those on inactive
			// objects, whereas Unity waits until an object is first active; SetActive here never
			// calls OnEnable or OnDisable.
			foreach(MonoBehaviour b in all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				Call(b, "Awake");
				if(b.enabled && b.gameObject.activeInHierarchy)
					Call(b, "OnEnable");
			}
		}

		internal static List<MonoBehaviour> Running() => live.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		internal static bool Call(object target, string method, params object[] args)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m == null)
				return false;
			m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
			return true;
		}

		internal static void Send(IEnumerable<GameObject> to, string method, object arg, SendMessageOptions options)
		{
			bool found = false;
			foreach(MonoBehaviour b in to.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				found |= Call(b, method, arg);
			if(!found && options == SendMessageOptions.RequireReceiver)
				Say("SendMessage " + method + " has no receiver!");
		}

		public static void Frame()
		{
			if(quit)
				return;
			foreach(MonoBehaviour b in Running().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			Physics();
			foreach(MonoBehaviour b in Running().Where(b => b.started))
				Call(b, "Update");
			time += Time.deltaTime;
			foreach(var i in invokes.Where(i => i.at <= time + 1e-4f).ToList())
			{
				invokes.Remove(i);
				if(live.Contains(i.b.gameObject))
					Call(i.b, i.method);
			}
			drawn.Clear();
			// OnGUI runs once per frame, after Update and due Invokes; Unity calls it several
			// times a frame, once per GUI event such as layout and repaint.
			foreach(MonoBehaviour b in Running().Where(b => b.started))
				Call(b, "OnGUI");
			doomed.ToList().ForEach(Kill);
			doomed.Clear();
			if(loading != null && !quit)
			{
				string name = loading;
				loading = null;
				live.Where(g => !g.dontDestroy && g.transform.parent == null).ToList().ForEach(Kill);
				Say("level: " + name);
				scenes[name]();
			}
			Input.released = false;
			Input.down = KeyCode.None;
		}

		static void Kill(GameObject g)
		{
			if(!live.Contains(g))
				return;
			// OnDisable reaches disabled behaviours too, and OnDestroy is never called, unlike
			// Unity.
			foreach(MonoBehaviour b in g.components.OfType<MonoBehaviour>())
				Call(b, "OnDisable");
			foreach(Transform c in g.transform)
				Kill(c.gameObject);
			live.Remove(g);
			g.transform.parent?.children.Remove(g.transform);
		}

		/// <summary>
		/// Every collider, box ones included, is a circle of its radius, unlike Unity's
		/// BoxCollider2D, which is sized by width and height; objects without an enabled collider
		/// get -99 and are left out of contact checks.
		/// </summary>
		static float Reach(GameObject g) => g.components.OfType<Collider2D>().Where(c => c.enabled).Select(c => c.radius).DefaultIfEmpty(-99).Max();

		static bool Moving(GameObject g) => g.rigidbody2D != null && !g.rigidbody2D.isKinematic;

		static void Physics()
		{
			foreach(Rigidbody2D r in live.Where(g => g.activeInHierarchy && Moving(g)).Select(g => g.rigidbody2D))
			{
				// Gravity is a fixed 9.81 down with no gravity scale, and contacts only send
				// OnCollisionEnter2D; bodies pass through each other instead of bouncing.
				r.velocity = new Vector2(r.velocity.x + r.force.x * Time.deltaTime, r.velocity.y + (r.force.y - 9.81f) * Time.deltaTime);
				r.force = new Vector2();
				r.transform.position = r.transform.position + (Vector3)r.velocity * Time.deltaTime;
			}
			List<GameObject> bodies = live.Where(g => g.activeInHierarchy && Reach(g) >= 0).ToList();
			foreach(GameObject a in bodies)
				foreach(GameObject b in bodies.Where(b => bodies.IndexOf(b) > bodies.IndexOf(a) && (Moving(a) || Moving(b))))
				{
					Vector3 d = a.transform.position - b.transform.position;
					bool near = Mathf.Sqrt(d.x * d.x + d.y * d.y) < Reach(a) + Reach(b);
					if(!near)
						touching.Remove((a, b));
					else if(touching.Add((a, b)))
					{
						a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b }, SendMessageOptions.DontRequireReceiver);
						b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a }, SendMessageOptions.DontRequireReceiver);
					}
				}
		}
	}

	public class Object
	{
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).Copy(map, null);
			foreach(MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
				for(Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(f.GetValue(b) is Object o && map.ContainsKey(o))
							f.SetValue(b, map[o]);
			copy.transform.position = position;
			copy.transform.eulerAngles = rotation.euler;
			Engine.Live(copy);
			return copy;
		}

		/// <summary>
		/// Only GameObjects are destroyed; a component passed in is ignored, where Unity removes
		/// just that component.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if(obj is GameObject g)
				Engine.doomed.Add(g);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).dontDestroy = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroy;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) { activeSelf = value; }

		public static GameObject Find(string name) => Engine.live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		/// <summary>
		/// A tag that no object carries gives null here, and so does an undefined tag, for which
		/// Unity throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(new[] { this }, methodName, value, options);

		public void BroadcastMessage(string methodName) => Engine.Send(Tree(), methodName, null, SendMessageOptions.RequireReceiver);

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

		internal GameObject Copy(Dictionary<Object, Object> map, Transform parent)
		{
			GameObject g = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			g.transform.local = transform.local;
			g.transform.eulerAngles = transform.eulerAngles;
			g.transform.Attach(parent);
			map[this] = g;
			map[transform] = g.transform;
			foreach(Component c in components.Where(c => c != transform))
			{
				Component n = c.CopyTo(g);
				g.components.Add(n);
				map[c] = n;
			}
			foreach(Transform t in transform)
				t.gameObject.Copy(map, g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody2D rigidbody2D => gameObject.rigidbody2D;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject g)
		{
			// MemberwiseClone copies fields shallowly, so a clone's lists and arrays are the
			// original's; Unity's Instantiate copies serialized lists.
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			return c;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 local;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 eulerAngles;

		public Vector3 position
		{
			// Children follow only their parent's position; the parent's rotation and scale are
			// ignored, unlike Unity.
			get { return parentT == null ? local : parentT.position + local; }
			set { local = parentT == null ? value : value - parentT.position; }
		}

		public Quaternion rotation => new Quaternion { euler = eulerAngles };
		public Vector3 up => new Vector3(-Mathf.Sin(eulerAngles.z * Mathf.Deg2Rad), Mathf.Cos(eulerAngles.z * Mathf.Deg2Rad), 0);

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				parentT?.children.Remove(this);
				Attach(value);
				position = p;
			}
		}

		internal void Attach(Transform p)
		{
			parentT = p;
			p?.children.Add(this);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Engine.time + time));
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum KeyCode { None, Escape }

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public override string ToString() => x + " " + y;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		/// <summary>
		/// A zero vector gives NaN components here; Unity's normalized returns the zero vector.
		/// </summary>
		public Vector3 normalized => this * (1 / Mathf.Sqrt(x * x + y * y + z * z));

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Quaternion
	{
		internal Vector3 euler;

		public static Quaternion identity => new Quaternion();
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;

		public override string ToString() => "(" + (int)x + "," + (int)y + "," + (int)width + "," + (int)height + ")";
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Ray { }

	public struct RaycastHit { }

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f, Deg2Rad = 0.01745329f;

		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float deltaTime = .02f;
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	// Set by the host.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool held, released;
		public static KeyCode down;

		/// <summary>
		/// The button number is ignored; every button reads as the one mouse.
		/// </summary>
		public static bool GetMouseButton(int button) => held;
		public static bool GetMouseButtonUp(int button) => released;
		public static bool GetKeyDown(KeyCode key) => down == key;
	}

	// At the origin, 10 units high.
	public class Camera : Component
	{
		public static Camera main = new Camera();

		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - Screen.width / 2f) * 10 / Screen.height, (p.y - Screen.height / 2f) * 10 / Screen.height, p.z);
		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.height / 10 + Screen.width / 2f, p.y * Screen.height / 10 + Screen.height / 2f, p.z);
	}

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
	}

	public static class GUI
	{
		public static void Box(Rect position, string text) => Box(position, text, new GUIStyle { name = "box" });

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Engine.drawn.Add(new Drawn("box", position, text, style.name));
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Engine.drawn.Add(new Drawn("button", position, text, style.name));
			return Input.released && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}

	// Kept in the file that the host names.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
		static string file;

		public static void Load(string path)
		{
			file = path;
			prefs.Clear();
			if(path != null && File.Exists(path))
				foreach(string[] kv in File.ReadAllLines(path).Select(l => l.Split('\t')))
					prefs[kv[0]] = kv[1];
		}

		public static int GetInt(string key) => int.TryParse(GetString(key), out int i) ? i : 0;
		public static string GetString(string key) => prefs.TryGetValue(key, out string v) ? v : "";
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
			// Every set rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			if(file != null)
				File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.loading = name; }
		public static void LoadLevel(int index) { Engine.loading = Engine.levels[index]; }
		public static void OpenURL(string url) { Engine.Say("url: " + url); }

		public static void Quit()
		{
			if(Engine.quit)
				return;
			Engine.Say("quit");
			foreach(MonoBehaviour b in Engine.Running())
				Engine.Call(b, "OnApplicationQuit");
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Say("log: " + message); }
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; Engine.Say("sound: play " + clip.name); }
		public void Pause() { isPlaying = false; Engine.Say("sound: pause " + clip.name); }
		public void PlayOneShot(AudioClip shot, float volume) { Engine.Say("sound: " + shot.name); }
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
		public Sprite sprite;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		internal Vector2 force;

		public void AddForce(Vector2 f) { force = new Vector2(force.x + f.x, force.y + f.y); }
	}

	public class Collider2D : Behaviour
	{
		public float radius = .5f;
	}

	public class BoxCollider2D : Collider2D { }

	public class CircleCollider2D : Collider2D { }

	public class HingeJoint2D : Behaviour { }

	public class Collision2D
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class TextMesh : Component { }
}

// Stand-in for the Unity engine (UnityEngine): not the engine, a plain stand-in that lets the game's
// scripts run. Objects, components, a hierarchy without rotation, and the player loop that sends the
// scripts their messages. No rendering, physics or serialization.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone((GameObject)original, position);
		}

		/// <summary>Destroys a game object, with its children, at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go && !Engine.doomed.Contains(go))
				Engine.doomed.Add(go);
		}
	}

	public class Component : Object
	{
		internal bool awoken, enabledSent, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Animation animation => GetComponent<Animation>();
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, next = Engine.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);
		}
	}

	public class GameObject : Object
	{
		bool self = true;
		internal bool prefab, destroyed;
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		/// <summary>The object's own active flag; changing it sends OnEnable or OnDisable in a playing scene.</summary>
		public bool active
		{
			get { return self; }
			set
			{
				if (self == value)
					return;
				self = value;
				foreach (Component c in Engine.Subtree(this).SelectMany(g => g.components).ToList())
					Engine.Sync(c);
			}
		}

		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !prefab && !destroyed;

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			Engine.Sync(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
		}

		/// <summary>Calls the named method on every component of the object that has one, whatever its visibility.</summary>
		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToList())
				Engine.Send(c, methodName);
		}

		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(g => g.tag == tag && g.inScene && g.activeInHierarchy).ToArray();
		}
	}

	/// <summary>Position, local position and scale; the world position is the parent's plus the local one.</summary>
	public class Transform : Component
	{
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		/// <summary>Setting the parent keeps the world position, as Unity does.</summary>
		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 world = position;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = world;
			}
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return Engine.Subtree(gameObject).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	/// <summary>
	/// The player loop. The example builds the scene, calls Begin, then Frame once a frame; it can also
	/// send the application's pause and quit.
	/// </summary>
	public static class Engine
	{
		internal class Timer { public MonoBehaviour owner; public string method; public double next; public float rate; }
		class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public double until; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Func<bool>> animations = new List<Func<bool>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static bool running, quitAsked;
		internal static double time;
		static int frame;

		/// <summary>True once the application has quit.</summary>
		public static bool ended { get; private set; }

		/// <summary>The objects of the scene that are not destroyed, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects => objects.Where(g => g.inScene);

		/// <summary>Unloads the scene (OnDisable to its live components) and clears the loop's state.</summary>
		public static void Clear()
		{
			foreach (Component c in components.Where(c => c.enabledSent).ToList())
				Send(c, "OnDisable");
			objects.Clear(); components.Clear(); doomed.Clear(); timers.Clear(); routines.Clear(); animations.Clear(); prefabs.Clear();
			running = quitAsked = ended = false;
			time = 0;
			frame = 0;
			Input.Lift();
			Input.HoldKey(KeyCode.Escape, false);
		}

		/// <summary>Takes the object and its children out of the scene as a prefab, loadable by path when one is given.</summary>
		public static GameObject Prefab(GameObject go, string path = null)
		{
			foreach (GameObject g in Subtree(go))
				g.prefab = true;
			if (path != null)
				prefabs[path] = go;
			return go;
		}

		internal static GameObject Prefab(string path) => prefabs.TryGetValue(path, out GameObject go) ? go : null;

		/// <summary>Starts the scene: Awake and OnEnable for each component, in the order it was added.</summary>
		public static void Begin()
		{
			running = true;
			for (int i = 0; i < components.Count; i++)
				Sync(components[i]);
		}

		/// <summary>Runs an animation step once a frame, until it returns false.</summary>
		public static void Every(Func<bool> step) => animations.Add(step);

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			frame++;
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				if (Live(c) && !c.started)
				{
					c.started = true;
					Send(c, "Start");
				}
			}
			SendToStarted("Update");
			foreach (Routine r in routines.ToList())
			{
				if (r.owner.gameObject.destroyed)
					routines.Remove(r);
				else if (Live(r.owner) && (r.until >= 0 ? time >= r.until - 1e-6 : frame > r.frame))
					Step(r);
			}
			foreach (Timer t in timers.ToList())
			{
				if (t.owner.gameObject.destroyed)
					timers.Remove(t);
				else if (Live(t.owner) && time >= t.next - 1e-6)
				{
					t.next += t.rate;
					Send(t.owner, t.method);
				}
			}
			foreach (Func<bool> step in animations.ToList())
				if (!step())
					animations.Remove(step);
			SendToStarted("LateUpdate");
			foreach (GameObject go in doomed.ToList())
			{
				foreach (GameObject g in Subtree(go).ToList())
				{
					foreach (Component c in g.components.Where(c => c.enabledSent))
						Send(c, "OnDisable");
					g.destroyed = true;
					objects.Remove(g);
					components.RemoveAll(c => c.gameObject == g);
				}
				go.transform.parent = null;
			}
			doomed.Clear();
			if (quitAsked)
				Quit();
		}

		/// <summary>Sends the message to each live component that has started, in the order added.</summary>
		static void SendToStarted(string message)
		{
			for (int i = 0; i < components.Count; i++)
				if (Live(components[i]) && components[i].started)
					Send(components[i], message);
		}

		/// <summary>Sends OnApplicationPause to the scene, with its bool where the method takes one.</summary>
		public static void Pause(bool paused)
		{
			foreach (Component c in components.Where(Live).ToList())
				Send(c, "OnApplicationPause", paused);
		}

		/// <summary>Ends the loop now: OnApplicationQuit to every component of the scene.</summary>
		public static void Quit()
		{
			foreach (Component c in components.Where(c => c.gameObject.inScene).ToList())
				Send(c, "OnApplicationQuit");
			ended = true;
		}

		internal static void AskQuit() => quitAsked = true;

		static bool Live(Component c) => c.enabledSent && !c.gameObject.destroyed;

		/// <summary>Sends Awake and OnEnable, or OnDisable, when the component's object comes to life or goes inactive.</summary>
		internal static void Sync(Component c)
		{
			if (!running || !c.gameObject.inScene)
				return;
			bool live = c.gameObject.activeInHierarchy;
			if (live && !c.enabledSent)
			{
				if (!c.awoken)
				{
					c.awoken = true;
					Send(c, "Awake");
				}
				c.enabledSent = true;
				Send(c, "OnEnable");
			}
			else if (!live && c.enabledSent)
			{
				c.enabledSent = false;
				Send(c, "OnDisable");
			}
		}

		internal static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				foreach (GameObject g in Subtree(child.gameObject))
					yield return g;
		}

		/// <summary>
		/// Calls a message by name, whatever its visibility: with the argument where the method takes
		/// one, without where it takes none. An exception is printed and the loop goes on, as in Unity.
		/// </summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null; t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == message));
				methods[(type, message)] = found = list.ToArray();
			}
			MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == args.Length)
				?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (method == null)
				return;
			try
			{
				method.Invoke(c, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("Exception in " + type.Name + "." + message + ": " + e.InnerException);
			}
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Step(r))
				routines.Add(r);
		}

		/// <summary>Runs the coroutine to its next yield; a WaitForSeconds waits game time, anything else one frame.</summary>
		static bool Step(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return false;
			}
			r.frame = frame;
			r.until = r.body.Current is WaitForSeconds w ? time + w.seconds : -1;
			return true;
		}

		/// <summary>Clones the object and its children with their components, copying public fields as Unity's serializer does.</summary>
		internal static GameObject Clone(GameObject original, Vector3 position)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject Copy(GameObject g, Transform parent)
			{
				GameObject n = new GameObject(parent == null ? g.name + "(Clone)" : g.name) { tag = g.tag };
				n.active = g.active;
				map[g] = n;
				map[g.transform] = n.transform;
				n.transform.parent = parent;
				n.transform.localPosition = g.transform.localPosition;
				n.transform.localScale = g.transform.localScale;
				foreach (Component c in g.components)
				{
					Component k = (Component)Activator.CreateInstance(c.GetType());
					n.Attach(k);
					map[c] = k;
				}
				foreach (Transform child in g.transform.children)
					Copy(child.gameObject, n.transform);
				return n;
			}
			object Remap(object v)
			{
				if (v != null && map.TryGetValue(v, out object m))
					return m;
				if (v is Array a)
				{
					Array copy = (Array)a.Clone();
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i)), i);
					return copy;
				}
				return v;
			}
			GameObject clone = Copy(original, null);
			clone.transform.position = position;
			List<KeyValuePair<object, object>> pairs = map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList();
			foreach (KeyValuePair<object, object> p in pairs)
				foreach (FieldInfo f in p.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsInitOnly))
					f.SetValue(p.Value, Remap(f.GetValue(p.Key)));
			foreach (KeyValuePair<object, object> p in pairs)
				Sync((Component)p.Value);
			return clone;
		}
	}
}

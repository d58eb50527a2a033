// Stand-in for the Unity engine (UnityEngine): its value types and the services the scripts call.
// The screen, input, camera, sound, animation, resources and the device's Java bridge are plain
// stand-ins: no window, no sound and no device; sound, animation and URLs are printed.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float sqrMagnitude => x * x + y * y;
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float sqrMagnitude => x * x + y * y + z * z;
		public Vector3 normalized
		{
			get
			{
				float m = (float)Math.Sqrt(sqrMagnitude);
				return m > 1e-5f ? this / m : new Vector3(0, 0, 0);
			}
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		/// <summary>Equal when closer than 1e-5, as in Unity.</summary>
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0, 1);
		public static Color clear => new Color(0, 0, 0, 0);
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}

	public static class Time
	{
		/// <summary>Seconds of game time since the last frame, set by the player loop.</summary>
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>Input as on Android: one finger at most, fed by the example; the mouse position follows it.</summary>
	public static class Input
	{
		static bool touching, escape;
		static Vector2 finger;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => touching ? 1 : 0;
		public static Touch GetTouch(int index) => new Touch { position = finger };
		public static bool GetKey(KeyCode key) => key == KeyCode.Escape && escape;
		/// <summary>The left button is down while the finger is, as touches stand in for the mouse on Android.</summary>
		public static bool GetMouseButton(int button) => button == 0 && touching;

		public static void Press(float x, float y)
		{
			touching = true;
			finger = new Vector2(x, y);
			mousePosition = finger;
		}

		public static void Lift() => touching = false;
		public static void HoldKey(KeyCode key, bool down) => escape = key == KeyCode.Escape && down;
	}

	/// <summary>An orthographic camera: the screen's centre is the camera's position, Screen.height pixels are 2 x orthographicSize units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera mainCamera => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

		float UnitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>No browser here: prints the address.</summary>
		public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);

		/// <summary>Ends the player loop after this frame.</summary>
		public static void Quit() => Engine.AskQuit();
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>No sound: Play prints the clip's name.</summary>
	public class AudioSource : Behaviour
	{
		AudioClip current;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		/// <summary>Setting the clip stops the source, as Unity does.</summary>
		public AudioClip clip
		{
			get { return current; }
			set { current = value; isPlaying = false; }
		}

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("[sound] " + gameObject.name + " plays " + current?.name);
		}

		public void Pause() => isPlaying = false;
	}

	/// <summary>Keeps and prints which clip plays; no clip has frames.</summary>
	public class Animation : Behaviour
	{
		public string[] clips = new string[0];
		public string playing;

		public void Play(string clipName)
		{
			playing = clipName;
			Console.WriteLine("[animation] " + gameObject.name + " plays " + clipName);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>Reads the file of that name, whatever its extension, from the Resources folder beside the program.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance != typeof(TextAsset))
				return Load(path);
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
			return files.Length == 0 ? null : new TextAsset(File.ReadAllText(files[0]));
		}

		/// <summary>The prefab that the scene registered under that path.</summary>
		public static Object Load(string path) => Engine.Prefab(path);
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The device's Java bridge: only java.util.Locale, answered from this machine's current culture.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			string[] parts = culture.Name.Split('-');
			if (className == "java.util.Locale" && methodName == "getLanguage")
				return (T)(object)culture.TwoLetterISOLanguageName;
			if (className == "java.util.Locale" && methodName == "getCountry")
				return (T)(object)(parts.Length > 1 ? parts[parts.Length - 1].ToUpperInvariant() : "");
			throw new NotSupportedException(className + "." + methodName);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getDefault")
				return (T)(object)new AndroidJavaObject(className);
			throw new NotSupportedException(className + "." + methodName);
		}
	}
}

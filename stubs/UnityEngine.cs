// Stand-in for the Unity engine (UnityEngine): only the members the game calls. There is no renderer, physics or
// audio device; what they would show or play is logged through Debug.Log. Host, at the end, runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Unity's rule: a destroyed Object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// Only a GameObject can be cloned here, and any other Object fails the cast, while Unity's
		/// Instantiate also clones components and assets.
		/// </summary>
		public static Object Instantiate(Object original) { return Host.Clone((GameObject)original); }
		public static void Destroy(Object target) { Host.Destroy(target); }
		// The game has one scene and never loads another, so every object already lives on.
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object
		{
			return Host.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public Transform transform { get; internal set; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			foreach (Type type in types.Where(t => t != typeof(RectTransform)))
			{
				AddComponent(type);
			}
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (!Host.loading && activeInHierarchy && Host.objects.Contains(this))
			{
				Host.Wake(component);
			}
			return component;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Deactivating sends no OnDisable here, unlike Unity, which calls OnDisable on each
		/// enabled script of the object and its children.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			active = value;
			if (!wasActive && activeInHierarchy && !Host.loading)
			{
				Host.Activate(this);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it sends neither OnEnable nor OnDisable, which Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.done = true;
			}
		}
	}

	public class Transform : Component
	{
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// Kept as a plain field, so moving a parent leaves a child's position as it was, while
		/// Unity's position is derived from the parent chain.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public void SetParent(Transform newParent)
		{
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			parent = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
		}
	}

	public class RectTransform : Transform
	{
		public Rect rect;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	// Keeps the Euler angles it was made from; nothing in the game composes rotations.
	public struct Quaternion
	{
		private Vector3 euler;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { euler = new Vector3(x, y, z) }; }
		public Vector3 eulerAngles { get { return new Vector3(Normalize(euler.x), Normalize(euler.y), Normalize(euler.z)); } }
		private static float Normalize(float angle) { return (angle % 360 + 360) % 360; }
	}

	public static class Mathf
	{
		// Halves round to the even number, as in Unity.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
		/// <summary>
		/// A fixed absolute tolerance, whereas Unity's tolerance grows with the larger of the two
		/// magnitudes.
		/// </summary>
		public static bool Approximately(float a, float b) { return Math.Abs(a - b) < 1e-6f; }
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Host.deltaTime; } }
		/// <summary>
		/// Simulated time, the frames run times 0.02 s, not real clock time as in Unity: after 100
		/// frames it reads 2.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Host.time; } }
	}

	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.key == key; }
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public List<string> triggers = new List<string>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Rigidbody : Component
	{
		public bool useGravity;
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public void Play() { Debug.Log("[audio] play " + clip.name + (loop ? " (loop)" : "")); }
		public void PlayOneShot(AudioClip oneShot) { Debug.Log("[audio] play " + oneShot.name); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Canvas : Behaviour
	{
		// There is no layout to rebuild.
		public static void ForceUpdateCanvases() { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public static class Debug
	{
		public static List<string> log = new List<string>();
		public static void Log(object message)
		{
			// A null message throws here, while Unity logs "Null".
			log.Add(message.ToString());
			Console.WriteLine(message);
		}
	}

	public static class Resources
	{
		// Reads <output>/Resources/<path>.txt; null when there is none.
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			// Only .txt files and only TextAsset: any other T gives null here, while Unity loads
			// every asset type under Resources.
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
		}
	}

	// Kept in PlayerPrefs.json under Application.persistentDataPath, written at each change.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string loadedFrom;
		private static string FileName { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, string> Values
		{
			get
			{
				if (loadedFrom != FileName)
				{
					loadedFrom = FileName;
					values = File.Exists(FileName) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		/// <summary>
		/// A value stored as text that is not a number makes int.Parse throw here, while Unity's
		/// GetInt returns the default for such a key.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Values[key]) : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? Values[key] : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static void SetString(string key, string value)
		{
			Values[key] = value;
			File.WriteAllText(FileName, JsonSerializer.Serialize(values));
		}
	}

	public static class Application
	{
		public const string DATA_PATH_VARIABLE = "UNITY_PERSISTENT_DATA_PATH";
		public static bool isEditor { get { return false; } }
		// The folder is there before the game runs.
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable(DATA_PATH_VARIABLE) ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BlockPuzzle")).FullName; }
		}
		public static void Quit() { Host.quitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("[url] " + url); }
		// No renderer: the file, a blank placeholder, is written at a later frame's end, as the engine writes it.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			Host.frameEnds.Add(() =>
			{
				File.WriteAllBytes(path, new byte[0]);
				Debug.Log("[screenshot] " + path);
			});
		}
	}

	// Android's Java bridge: records the calls made on an object; startActivity logs the intent.
	public class AndroidJavaObject
	{
		protected string className;
		private List<string> calls = new List<string>();
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		/// <summary>
		/// Returns this same proxy, so any T other than AndroidJavaObject fails the cast; the real
		/// call runs a Java method and returns its result.
		/// </summary>
		public T Call<T>(string method, params object[] args)
		{
			calls.Add(method + "(" + string.Join(", ", args) + ")");
			return (T)(object)this;
		}
		public void Call(string method, params object[] args) { Debug.Log("[android] " + method + " " + string.Join(", ", args)); }
		public override string ToString() { return className + (calls.Count > 0 ? " {" + string.Join(", ", calls) + "}" : ""); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string field)
		{
			return (T)(typeof(T) == typeof(string) ? field : (object)new AndroidJavaObject(className + "." + field));
		}
		public T CallStatic<T>(string method, params object[] args)
		{
			return (T)(object)new AndroidJavaObject(className + "." + method + "(" + string.Join(", ", args) + ")");
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal double until;
	}
}

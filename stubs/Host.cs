// Stand-in for the Unity player loop: keeps the scene's objects, calls their messages as Unity does (Awake,
// OnEnable, Start, Update, OnDestroy, OnApplicationPause), runs coroutines on a fixed frame time and takes the
// host's input (keys, clicks by object name, pause).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Every frame lasts exactly 0.02 s here, so Time.deltaTime never changes, unlike Unity,
		/// where it is the measured length of each frame.
		/// </summary>
		public const float deltaTime = 0.02f;
		public static bool quitRequested;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static KeyCode? key;
		internal static bool loading;
		private static int frame;
		private static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Action> frameEnds = new List<Action>();
		private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static double time { get { return frame * (double)deltaTime; } }

		// Between BeginLoad and EndLoad objects are built and wired like a scene file; no message is sent.
		public static void BeginLoad() { loading = true; }
		public static void EndLoad()
		{
			loading = false;
			foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToArray())
			{
				Activate(go);
			}
		}

		// A prefab is kept out of the running scene.
		public static void MakePrefab(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
			{
				MakePrefab(child.gameObject);
			}
		}

		public static void Clear()
		{
			foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToArray())
			{
				Destroy(go);
			}
			coroutines.Clear();
			frameEnds.Clear();
			key = null;
			quitRequested = false;
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / deltaTime) && !quitRequested; i++)
			{
				RunFrame();
			}
		}

		public static void RunFrame()
		{
			frame++;
			List<MonoBehaviour> behaviours = objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started).ToList())
			{
				if (IsRunning(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (IsRunning(b))
				{
					Send(b, "Update");
				}
			}
			Step(false);
			foreach (Action action in frameEnds.ToArray())
			{
				action();
				frameEnds.Remove(action);
			}
			Step(true);
			key = null;
		}

		public static void PressKey(KeyCode pressed) { key = pressed; }

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
			{
				Send(b, "OnApplicationPause", paused);
			}
		}

		// Clicks the first active, interactable button whose object, or the label inside it, has this name.
		public static bool Click(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				Button button = go.GetComponent<Button>();
				// Unity's Button also ignores clicks while the Button component itself is
				// disabled; here its enabled flag is not checked, only interactable and the
				// object's active state.
				if (button != null && button.interactable && go.activeInHierarchy && (go.name == name || Texts(go).Contains(name)))
				{
					button.onClick.Invoke();
					return true;
				}
			}
			return false;
		}

		public static GameObject Find(string name) { return objects.FirstOrDefault(go => go.name == name); }

		public static IEnumerable<GameObject> Children(GameObject go)
		{
			return go.transform.children.Select(t => t.gameObject);
		}

		private static IEnumerable<string> Texts(GameObject go)
		{
			return Children(go).Where(child => child.activeSelf).SelectMany(child => Texts(child).Prepend(child.GetComponent<Text>() != null ? child.GetComponent<Text>().text : null));
		}

		internal static void Wake(Component component)
		{
			if (component is MonoBehaviour b && !b.destroyed)
			{
				if (!b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
				if (b.enabled && !b.destroyed)
				{
					Send(b, "OnEnable");
				}
			}
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeSelf || go.destroyed)
			{
				return;
			}
			foreach (Component component in go.components.ToArray())
			{
				Wake(component);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Activate(child.gameObject);
			}
		}

		/// <summary>
		/// Destruction happens at once here, with OnDestroy sent during the call, whereas Unity
		/// delays it until after the current Update loop.
		/// </summary>
		internal static void Destroy(Object target)
		{
			if (target == null)
			{
				return;
			}
			if (target is Component component)
			{
				// A destroyed MonoBehaviour component gets no OnDestroy here, whereas Unity sends
				// OnDestroy to a script destroyed this way.
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject go = (GameObject)target;
			foreach (Transform child in go.transform.children.ToArray())
			{
				Destroy(child.gameObject);
			}
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken))
			{
				Send(b, "OnDestroy");
			}
			go.transform.SetParent(null);
			go.components.ForEach(c => c.destroyed = true);
			go.destroyed = true;
			objects.Remove(go);
		}

		// Clones a GameObject with its children and components; references into the original point into the clone.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, map);
			copy.name = original.name + "(Clone)";
			copy.active = true;
			foreach (Component component in map.Values.OfType<Component>())
			{
				for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(component, Remap(field.GetValue(component), map));
					}
				}
			}
			if (!loading)
			{
				Activate(copy);
			}
			return copy;
		}

		private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = (GameObject)original.Copy();
			map[original] = copy;
			// Each component is a memberwise copy, so every instance field carries over, private
			// and non-serialized ones too; Unity's Instantiate copies only serialized fields.
			copy.components = original.components.Select(c => (Component)(map[c] = c.Copy())).ToList();
			copy.transform = (Transform)map[original.transform];
			objects.Add(copy);
			foreach (Transform child in original.transform.children)
			{
				CloneTree(child.gameObject, map);
			}
			return copy;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			if (value is IDictionary dictionary)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry entry in dictionary)
				{
					copy.Add(entry.Key, entry.Value);
				}
				return copy;
			}
			return value is UnityEvent ? new UnityEvent() : value;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		private static void Advance(Coroutine coroutine)
		{
			if (coroutine.done || !coroutine.routine.MoveNext())
			{
				coroutine.done = true;
				return;
			}
			coroutine.frame = frame;
			if (coroutine.routine.Current is WaitForSeconds wait)
			{
				coroutine.until = time + wait.seconds;
			}
		}

		// A coroutine ends with its object: destroyed or deactivated.
		private static void Step(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
				}
				if (c.done)
				{
					continue;
				}
				object wait = c.routine.Current;
				bool ready = wait is WaitForEndOfFrame ? endOfFrame
					: !endOfFrame && (wait is WaitForSeconds ? time >= c.until - 1e-6 : c.frame < frame);
				if (ready)
				{
					Advance(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		private static bool IsRunning(MonoBehaviour b) { return b != null && b.enabled && b.gameObject.activeInHierarchy; }

		private static void Send(MonoBehaviour b, string message, params object[] args)
		{
			if (!methods.TryGetValue((b.GetType(), message), out MethodInfo method))
			{
				method = methods[(b.GetType(), message)] = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (method != null)
			{
				method.Invoke(b, args);
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		// No renderer: a sprite has no pixel size to take.
		public void SetNativeSize() { }
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
		public bool interactable = true;
	}

	public class ScrollRect : Behaviour
	{
		/// <summary>
		/// A plain field: setting it moves no content, whereas Unity's ScrollRect scrolls its
		/// content to the new position.
		/// </summary>
		public float verticalNormalizedPosition = 1f;
	}
}

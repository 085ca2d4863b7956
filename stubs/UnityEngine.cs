// A plain stand-in for the Unity engine: the members the scripts call, and a player loop that sends their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// This stub copies only the given component, onto a new parentless GameObject, whereas
		/// Unity clones the whole GameObject with its other components and children.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Component => new GameObject(original.name).Attach((T)original.MemberwiseClone());

		/// <summary>
		/// This stub only deactivates and unparents the object, and it throws for anything but a
		/// GameObject; Unity removes the object at the end of the frame and also accepts
		/// components.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject gameObject = (GameObject)obj;
			gameObject.SetActive(false);
			gameObject.transform.SetParent(null);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name) {
			this.name = name;
			transform = Attach(new RectTransform());
		}

		internal T Attach<T>(T component) where T : Component {
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour) {
				PlayerLoop.behaviours.Add(behaviour);
			}
			return component;
		}

		public T AddComponent<T>() where T : Component, new() => Attach(new T());

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) {
				Send(value ? "OnEnable" : "OnDisable");
			}
		}

		void Send(string message) {
			components.OfType<MonoBehaviour>().Where(PlayerLoop.awoken.Contains).ToList().ForEach(behaviour => behaviour.Send(message));
			transform.children.Where(child => child.gameObject.activeSelf).ToList().ForEach(child => child.gameObject.Send(message));
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			return found != null ? found : transform.children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(child => child != null);
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new();
		internal Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale;
		public Quaternion localRotation;

		public void SetParent(Transform parent) {
			this.parent?.children.Remove(this);
			this.parent = parent;
			parent?.children.Add(this);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) => PlayerLoop.Run(this, routine);

		internal void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}

	public static class PlayerLoop {
		internal static readonly List<MonoBehaviour> behaviours = new();
		internal static readonly HashSet<MonoBehaviour> awoken = new();
		static readonly HashSet<MonoBehaviour> started = new();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new();
		static double time;

		// Plays one frame of that length.
		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			time += deltaTime;
			// In this stub, Awake comes on the first frame after the object is added, whereas
			// Unity calls it at once from AddComponent on an active object.
			foreach (MonoBehaviour behaviour in Active().Where(awoken.Add)) {
				behaviour.Send("Awake");
				behaviour.Send("OnEnable");
			}
			Active().Where(started.Add).ToList().ForEach(behaviour => behaviour.Send("Start"));
			Active().ForEach(behaviour => behaviour.Send("Update"));
			foreach (var coroutine in routines.Where(coroutine => coroutine.wake <= time).ToList()) {
				routines.Remove(coroutine);
				if (coroutine.owner.gameObject.activeInHierarchy) {
					Run(coroutine.owner, coroutine.routine);
				}
			}
		}

		static List<MonoBehaviour> Active() => behaviours.Where(behaviour => behaviour.gameObject.activeInHierarchy).ToList();

		internal static void Run(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) {
				// A yield of anything but WaitForSeconds gets a wake time equal to the current
				// time; a routine started or resumed in Update therefore continues in the same
				// frame here, while Unity waits for the next frame.
				routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}
	}

	public class Animator : Component {
		public readonly Dictionary<string, object> parameters = new();
		public string lastTrigger;

		public void SetBool(string name, bool value) => parameters[name] = value;

		public void SetInteger(string name, int value) => parameters[name] = value;

		public void SetTrigger(string name) => parameters[lastTrigger = name] = true;
	}

	public class Sprite : Object {
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class HideInInspector : Attribute {
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Random {
		static readonly System.Random random = new();

		public static int Range(int min, int max) => random.Next(min, max);

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Resources {
		/// <summary>
		/// This stub only checks that a file of that name exists under a Resources folder beside
		/// the executable, then returns an empty instance named after it; Unity loads the asset's
		/// content.
		/// </summary>
		public static T Load<T>(string path) where T : Object {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0) {
				return null;
			}
			T asset = Activator.CreateInstance<T>();
			asset.name = Path.GetFileName(path);
			if (asset is Component component) {
				new GameObject(asset.name).Attach(component);
			}
			return asset;
		}
	}

	public struct Vector2 {
		public float x, y;
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 one => new Vector3 { x = 1, y = 1, z = 1 };
	}

	public struct Quaternion {
		public float w;
		public static Quaternion identity => new Quaternion { w = 1 };
	}

	public struct Color {
		public float r, g, b, a;
		public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
		public static Color green => new Color { g = 1, a = 1 };
		public static Color red => new Color { r = 1, a = 1 };
	}
}

namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : MonoBehaviour {
		public string text;
	}
}

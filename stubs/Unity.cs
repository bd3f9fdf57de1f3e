// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Advertisements), not a rebuild:
// only the members that the game's scripts and the example call, and Engine, a plain frame loop in
// place of Unity's player. Nothing is rendered; URLs, sounds, ads and gizmos print one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		/// <summary>
		/// Only a null reference tests false in this stub; in Unity a destroyed object tests false
		/// as well.
		/// </summary>
		public static implicit operator bool(Object o) { return (object)o != null; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		// A RectTransform among the types takes the place of the plain Transform, as in Unity.
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in types.Where(t => t != typeof(RectTransform)))
				AddComponent(t);
			Engine.Objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(c => r.type.IsInstanceOfType(c)))
					AddComponent(r.type);
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(routine); }
	}

	public class Transform : Component
	{
		readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		/// <summary>
		/// forward is a plain field here that nothing changes; in Unity it follows the transform's
		/// rotation.
		/// </summary>
		public Vector3 forward = Vector3.forward;
		/// <summary>
		/// Setting a parent here never removes the transform from its old parent's children and
		/// throws on null, unlike Unity, which moves it and takes null as no parent.
		/// </summary>
		public Transform parent { get { return parentTransform; } set { parentTransform = value; value.children.Add(this); } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class RectTransform : Transform { public Vector2 sizeDelta; }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public static class Mathf
	{
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		static KeyCode? pressed, down, up;
		// The host's key press (not Unity's): down in the next frame, up in the one after.
		public static void Press(KeyCode key) { pressed = key; }
		internal static void NextFrame() { up = down; down = pressed; pressed = null; }
		public static bool GetKeyDown(KeyCode key) { return down == key; }
		public static bool GetKeyUp(KeyCode key) { return up == key; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.pending = name; }
		public static void Quit() { Console.WriteLine("Application.Quit"); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// Every frame lasts 1/60 s times timeScale here, while Unity measures the real time of
		/// each frame.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60; } }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static int GetInt(string key) { int value; ints.TryGetValue(key, out value); return value; }
		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static void DeleteAll() { ints.Clear(); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Console.WriteLine("Sound " + clip.name + " at " + position); }
	}

	public class Material : Object { }
	public class Camera : Behaviour { }
	public class Light : Behaviour { public float intensity = 1; }
	public class Skybox : Behaviour { public Material material; }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public RigidbodyConstraints constraints;
		Vector3 force;
		public void AddForce(Vector3 f) { force = force + f; }

		internal void Step(float dt)
		{
			// No gravity, drag or collision acts here, and the step runs once per frame on
			// deltaTime, unlike Unity, which applies gravity by default and steps physics on
			// fixedDeltaTime.
			velocity = velocity + force * (dt / mass);
			force = new Vector3();
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position = transform.position + velocity * dt;
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { Console.WriteLine("Gizmo line " + from + " -> " + to); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	/// <summary>
	/// The stand-in's player (not a Unity type): the scenes that the host registers by name, the
	/// loaded scene's objects, and one frame of 1/60 s at a time.
	/// </summary>
	public static class Engine
	{
		class Routine { public IEnumerator body; public float wait; }

		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static List<GameObject> Objects = new List<GameObject>();
		internal static string pending;
		static List<Routine> routines = new List<Routine>();

		public static void Load(string name)
		{
			Objects = new List<GameObject>();
			routines = new List<Routine>();
			Application.loadedLevelName = name;
			Scenes[name]();
			Wake();
		}

		// Awake and Start, once each, for the active behaviours that have not had them: at a scene
		// load, so that the host's clicks come after them, and for objects activated since.
		static void Wake()
		{
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live.Where(b => !b.awoken))
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
		}

		// Update and OnGUI, coroutines on scaled time, the physics step, and a scene load asked for
		// during the frame.
		public static void Frame()
		{
			Input.NextFrame();
			Wake();
			List<MonoBehaviour> live = Behaviours();
			live.ForEach(b => Call(b, "Update"));
			live.ForEach(b => Call(b, "OnGUI"));
			foreach (Routine r in routines.ToList())
			{
				r.wait -= Time.deltaTime;
				if (r.wait <= 0 && !Resume(r))
					routines.Remove(r);
			}
			foreach (GameObject o in Objects.Where(o => o.activeInHierarchy && o.GetComponent<Rigidbody>()))
				o.GetComponent<Rigidbody>().Step(Time.deltaTime);
			if (pending != null)
			{
				string name = pending;
				pending = null;
				Load(name);
			}
		}

		public static void DrawGizmos() { Behaviours().ForEach(b => Call(b, "OnDrawGizmos")); }

		internal static void StartCoroutine(IEnumerator body)
		{
			var r = new Routine { body = body };
			if (Resume(r))
				routines.Add(r);
		}

		static bool Resume(Routine r)
		{
			if (!r.body.MoveNext())
				return false;
			var wait = r.body.Current as WaitForSeconds;
			r.wait = wait == null ? 0 : wait.seconds;
			return true;
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m != null)
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; }
	/// <summary>
	/// Plain delegates, called only by the host; in Unity these are UnityEvents, and setting
	/// Slider.value raises onValueChanged by itself.
	/// </summary>
	public class Button : MonoBehaviour { public Action onClick; }
	public class Slider : MonoBehaviour { public float value; public Action onValueChanged; }
}

namespace UnityEngine.Advertisements
{
	// No ad network is reached here, so no video is ever ready.
	public static class Advertisement
	{
		public static bool isReady() { return false; }
		public static void Show() { Console.WriteLine("Unity Ads video shown"); }
	}
}

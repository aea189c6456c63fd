// Stand-in for the UnityEngine members that the game's scripts call, since Unity can't run here: a
// plain scene of GameObjects and components with Unity's frame order, input set by the host, boxes
// for collisions and rays, prefs in memory and audio written to standard output. Engine, at the end,
// is not Unity's: it is the host's hook to empty the scene and run one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object, or a component of one, tests false.
		public static implicit operator bool(Object o) => o != null && !(o is Component c ? c.gameObject : o).destroyed;

		/// <summary>
		/// The copy is always made active, even from an inactive original; Unity keeps the
		/// original's active state.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = ((GameObject)original).Copy(null);
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var b in copy.All().SelectMany(g => g.components).OfType<MonoBehaviour>()) b.Wake();
			return copy;
		}

		// The object and its children leave the scene at the end of the frame.
		public static void DestroyObject(Object obj) => Engine.doomed.Add((GameObject)obj);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		public readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.scene.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;
		public bool CompareTag(string tag) => this.tag == tag;

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Components on inactive children are found here too, while Unity's
		/// GetComponentInChildren() skips inactive objects by default.
		/// </summary>
		public T GetComponentInChildren<T>() => All().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

		// Calls the method, whatever its access, on each script of this object that has it.
		public void SendMessage(string methodName, object value = null)
		{
			// When no script has the method, nothing happens here, while Unity's default
			// SendMessage logs an error for a missing receiver.
			foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
		}

		public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(g => g.tag == tag).ToArray();

		// This object, then its children's trees.
		internal IEnumerable<GameObject> All() => transform.children.ToArray().SelectMany(t => t.gameObject.All()).Prepend(this);

		internal GameObject Copy(Transform parent)
		{
			var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.rotation = transform.rotation;
			foreach (var c in components) copy.components.Add(c.CopyTo(copy));
			foreach (var child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		// A copy with the same field values, on another object.
		internal Component CopyTo(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			if (c is MonoBehaviour b) b.awoken = b.started = false;
			return c;
		}
	}

	// Positions add up the parents' positions; the parents' rotation and scale are left out.
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		Vector3 origin => parent == null ? new Vector3() : parent.position;
		public Vector3 position { get => origin + localPosition; set => localPosition = value - origin; }
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public Transform root => parent == null ? this : parent.root;

		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

		public void LookAt(Transform target)
		{
			var d = target.position - position;
			rotation = Quaternion.Euler(Degrees(Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z))), Degrees(Math.Atan2(d.x, d.z)), 0);
		}

		// The children keep their place in the world.
		public void DetachChildren()
		{
			foreach (var child in children.ToArray())
			{
				var p = child.position;
				child.parent = null;
				child.position = p;
			}
		}

		static float Degrees(double radians) => (float)(radians * 180 / Math.PI);
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
		public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.script == this && i.method == methodName);
		public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

		internal void Wake()
		{
			awoken = true;
			Call("Awake");
		}

		internal void Call(string methodName, object value = null)
		{
			var m = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			m?.Invoke(m.IsStatic ? null : this, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator -(Vector3 a) => a * -1;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	// Kept as its Euler angles in degrees.
	public struct Quaternion
	{
		Vector3 angles;

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { angles = new Vector3(x, y, z) };
		public Vector3 eulerAngles => new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z));

		static float Wrap(float degrees) => (degrees % 360 + 360) % 360;

		// Turns about z, then x, then y, as Unity does.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			(double x, double y, double z) = (v.x, v.y, v.z);
			(x, y) = Turn(x, y, q.angles.z);
			(y, z) = Turn(y, z, q.angles.x);
			(z, x) = Turn(z, x, q.angles.y);
			return new Vector3((float)x, (float)y, (float)z);
		}

		static (double, double) Turn(double a, double b, float degrees)
		{
			double r = degrees * Math.PI / 180;
			return (a * Math.Cos(r) - b * Math.Sin(r), a * Math.Sin(r) + b * Math.Cos(r));
		}
	}

	public record struct Rect(float x, float y, float width, float height)
	{
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	// Set by the host each frame: the keys, the button press or release and the touches last one frame.
	public static class Input
	{
		public static readonly HashSet<string> keys = new HashSet<string>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseHeld, mouseUp;

		public static bool GetKeyDown(string name) => keys.Contains(name);
		/// <summary>
		/// This is true in the frame the key word is given, just like GetKeyDown, while Unity's
		/// GetKeyUp is true only in the frame the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => keys.Contains(key.ToString().ToLowerInvariant());
		/// <summary>
		/// The button number is ignored, so every button reads the same, unlike Unity, which tracks
		/// each button apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => mouseDown;
		public static bool GetMouseButton(int button) => mouseHeld;
		public static bool GetMouseButtonUp(int button) => mouseUp;
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];

		internal static void EndFrame()
		{
			keys.Clear();
			touches.Clear();
			mouseDown = mouseUp = false;
		}
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Time
	{
		/// <summary>
		/// Frames set deltaTime to the full frame length whatever timeScale holds, while Unity
		/// scales deltaTime and time by timeScale.
		/// </summary>
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public enum RuntimePlatform { OSXEditor, IPhonePlayer, Android, WindowsEditor }

	public static class Application
	{
		public static RuntimePlatform platform;
		public static string loadedLevelName;
		public static bool quit;

		/// <summary>
		/// Only the name is recorded, and the scene stays as it is, while Unity replaces the scene
		/// with the loaded level.
		/// </summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Debug.Log("Application loads level " + name);
		}

		public static void OpenURL(string url) => Debug.Log("Application opens " + url);

		/// <summary>
		/// Only a flag is set and the program runs on, unlike a Unity player, which closes.
		/// </summary>
		public static void Quit()
		{
			quit = true;
			Debug.Log("Application quits");
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	// Held in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void Save() { }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Mathf
	{
		public static float Min(float a, float b) => a < b ? a : b;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
		public static float LerpAngle(float a, float b, float t) => a + (((b - a) % 360 + 540) % 360 - 180) * Clamp(t, 0, 1);
	}

	/// <summary>
	/// These attributes do nothing here: AddComponent adds no required component, as Unity would.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Orthographic, looking along +z, 5 world units from the screen's middle to its top.
	public class Camera : Component
	{
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position
			+ new Vector3((p.x / Screen.width - 0.5f) * 10 * Screen.width / Screen.height, (p.y / Screen.height - 0.5f) * 10, p.z);
		public Ray ScreenPointToRay(Vector3 p) => new Ray { origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0)) };
	}

	// Every ray here runs along +z from its origin.
	public struct Ray { public Vector3 origin; }
	public struct RaycastHit { public Collider collider; }

	public static class Physics
	{
		// The nearest active box that the ray crosses.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			var line = new Vector3(ray.origin.x, ray.origin.y, ray.origin.z + 1e6f);
			hit = new RaycastHit { collider = Engine.Active<BoxCollider>().Where(b => b.Meets(line, new Vector3(0, 0, 1e6f)))
				.OrderBy(b => b.transform.position.z).FirstOrDefault() };
			return hit.collider != null;
		}
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		// Half the size, centred on the object, times localScale.
		internal Vector3 half => new Vector3(Math.Abs(size.x * transform.localScale.x), Math.Abs(size.y * transform.localScale.y), Math.Abs(size.z * transform.localScale.z)) * 0.5f;

		// Whether this box meets the box of that centre and half size.
		internal bool Meets(Vector3 centre, Vector3 otherHalf)
		{
			var d = centre - transform.position;
			return Math.Abs(d.x) <= half.x + otherHalf.x && Math.Abs(d.y) <= half.y + otherHalf.y && Math.Abs(d.z) <= half.z + otherHalf.z;
		}
	}

	public class WheelCollider : Collider { public float brakeTorque; }
	public class Collision { public GameObject gameObject; }
	public enum ForceMode { Force }

	// Mass 1: a force adds force * deltaTime to the velocity.
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Time.deltaTime;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public float volume = 1;

		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Debug.Log(FormattableString.Invariant($"{gameObject.name} plays {clip?.name} at {volumeScale}"));
	}

	public class ParticleSystem : Component
	{
		public void Play(bool withChildren) => Debug.Log(gameObject.name + " plays its particles");
	}

	public class Animation : Component
	{
		string playing;

		public void Play(string animation) => playing = animation;
		public bool IsPlaying(string name) => playing == name;
	}

	// The host's part, not Unity's: the scene, and one frame in Unity's order.
	public static class Engine
	{
		public static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<(MonoBehaviour script, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(MonoBehaviour script, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		// Empties the scene and resets time, input and the loaded level.
		public static void Reset()
		{
			scene.Clear();
			doomed.Clear();
			invokes.Clear();
			routines.Clear();
			touching.Clear();
			Time.time = Time.deltaTime = 0;
			Input.EndFrame();
			Input.mousePosition = new Vector3();
			Input.mouseHeld = false;
			Application.platform = RuntimePlatform.OSXEditor;
			Application.loadedLevelName = null;
			Application.quit = false;
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds;
			Time.time += seconds;
			foreach (var b in Scripts().Where(b => !b.awoken)) b.Wake();
			foreach (var b in Scripts().Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			Each("Update");
			foreach (var i in invokes.Where(i => i.at <= Time.time).ToArray())
			{
				invokes.Remove(i);
				if (i.script) i.script.Call(i.method);
			}
			// A routine whose yield is not a WaitForSeconds, started in this frame's Update, is
			// resumed in this same frame. In Unity, a yield of null resumes in the next frame.
			foreach (var r in routines.Where(r => r.at <= Time.time).ToArray())
			{
				routines.Remove(r);
				if (r.script) Step(r.script, r.routine);
			}
			foreach (var body in Active<Rigidbody>()) body.transform.position += body.velocity * seconds;
			Collide();
			Each("LateUpdate");
			foreach (var g in doomed.SelectMany(g => g.All()).ToArray())
			{
				g.destroyed = true;
				scene.Remove(g);
			}
			doomed.Clear();
			Input.EndFrame();
		}

		// Runs a coroutine to its next yield.
		internal static void Step(MonoBehaviour script, IEnumerator routine)
		{
			if (routine.MoveNext()) routines.Add((script, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
		}

		public static IEnumerable<GameObject> Active() => scene.Where(g => g.activeInHierarchy);
		internal static IEnumerable<T> Active<T>() => Active().SelectMany(g => g.components).OfType<T>().ToArray();
		static IEnumerable<MonoBehaviour> Scripts() => Active<MonoBehaviour>();

		static void Each(string method)
		{
			foreach (var b in Scripts()) if (b.gameObject.activeInHierarchy) b.Call(method);
		}

		// Boxes that begin to overlap send OnCollisionEnter to both objects' scripts.
		static void Collide()
		{
			var boxes = Active<BoxCollider>();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			// Overlapping boxes get OnCollisionEnter with no Rigidbody on either object, while
			// Unity sends collision messages only when at least one has a Rigidbody.
			foreach (var a in boxes)
				foreach (var b in boxes)
					if (a.gameObject != b.gameObject && a.Meets(b.transform.position, b.half) && now.Add((a, b)) && !touching.Contains((a, b)))
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
			touching = now;
		}
	}
}

// Stand-in for the Unity engine, which these machines lack: not Unity, only the members that the
// project's scripts and its start call, and a plain player loop. It draws nothing and has no physics.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		public static implicit operator bool(Object o) => o != null && !o.destroyed;
		public static void Destroy(Object o) => PlayerLoop.destroys.Add(o);
		/// <summary>
		/// Unlike Unity, which copies every component, this stub copies only the name, position,
		/// rotation, scale and active flag. The clone gets no other components.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var clone = new GameObject(source.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.transform.localScale = source.transform.localScale;
			clone.active = source.active;
			return clone;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public bool active = true;
		public Transform transform { get; }
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.scene.Add(this);
		}
		public void SetActive(bool value) => active = value;
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(System.Type type) => components.Find(type.IsInstanceOfType);
		public void SendMessage(string methodName, object value)
		{
			foreach (var component in components.ToArray())
				PlayerLoop.Call(component, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name => gameObject.name;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			const float toRadians = System.MathF.PI / 180;
			var turn = System.Numerics.Quaternion.CreateFromYawPitchRoll(eulers.y * toRadians, eulers.x * toRadians, eulers.z * toRadians);
			rotation = new Quaternion(turn) * rotation;
		}
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { internal bool started; }
	public class Collider : Component { }
	public class Rigidbody : Component { public Vector3 velocity, angularVelocity; }
	public class Texture : Object { }

	public class GUITexture : Behaviour
	{
		public Rect pixelInset; // from the bottom left
		public bool HitTest(Vector3 point) => gameObject.active && pixelInset.Contains(point.x, point.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		internal Quaternion(System.Numerics.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
		public static Quaternion identity => new Quaternion { w = 1 };
		public static Quaternion operator *(Quaternion a, Quaternion b) =>
			new Quaternion(new System.Numerics.Quaternion(a.x, a.y, a.z, a.w) * new System.Numerics.Quaternion(b.x, b.y, b.z, b.w));
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		internal bool Contains(float px, float py) => px >= x && px < x + width && py >= y && py < y + height;
	}

	public class RectOffset { public int left, top; }
	public class GUIStyle { public int fontSize; public RectOffset padding = new RectOffset(); }
	public class GUISkin { public GUIStyle label = new GUIStyle(), button = new GUIStyle(); }

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		// GUI rects count y from the top of the screen, the mouse from the bottom.
		public static bool Button(Rect position, Texture image) =>
			Input.GetMouseButtonUp(0) && position.Contains(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
	}

	/// <summary>
	/// Fixed at 1920 by 1080, unlike Unity, which reports the real window size.
	/// </summary>
	public static class Screen { public const int width = 1920, height = 1080; }

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Fixed at 0.02 and not scaled by timeScale, unlike Unity. WaitForSeconds here also counts
		/// this unscaled time.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time { get; internal set; }
	}

	public enum KeyCode { Escape }
	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum Space { World }

	// Set by the start for one frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
		public static readonly HashSet<int> releasedButtons = new HashSet<int>();
		public static bool GetKey(KeyCode key) => heldKeys.Contains(key);
		public static bool GetMouseButtonUp(int button) => releasedButtons.Contains(button);
	}

	public static class Application
	{
		public static RuntimePlatform platform;
		public static bool isQuitting { get; private set; }
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Unity closes the application here, while this stub only sets the flag that Main's loop
		/// checks.
		/// </summary>
		public static void Quit() => isQuitting = true;
		public static void LoadLevel(int index) => PlayerLoop.levelToLoad = index;
	}

	public static class Mathf
	{
		public static float Sign(float f) => f >= 0 ? 1 : -1;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class PlayerLoop
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> destroys = new List<Object>();
		internal static int? levelToLoad;
		static readonly List<(IEnumerator routine, float resumeAt)> coroutines = new List<(IEnumerator, float)>();

		/// <summary>One frame: Start once, Update, due coroutines, OnGUI, destroys, a level load, time.</summary>
		public static void Frame()
		{
			foreach (var behaviour in Behaviours().Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start", null);
			}
			foreach (var behaviour in Behaviours())
				Call(behaviour, "Update", null);
			var due = coroutines.FindAll(c => Time.time >= c.resumeAt);
			coroutines.RemoveAll(c => Time.time >= c.resumeAt);
			due.ForEach(c => Resume(c.routine));
			foreach (var behaviour in Behaviours())
				Call(behaviour, "OnGUI", null);
			destroys.ForEach(Remove);
			destroys.Clear();
			if (levelToLoad != null)
				Load(levelToLoad.Value);
			Input.heldKeys.Clear();
			Input.releasedButtons.Clear();
			Time.time += Time.deltaTime;
		}

		/// <summary>Clears the scene and records the level; the caller builds its objects.</summary>
		public static void Load(int level)
		{
			scene.ToList().ForEach(Remove);
			destroys.Clear();
			coroutines.Clear();
			levelToLoad = null;
			Application.loadedLevel = level;
		}

		static MonoBehaviour[] Behaviours() =>
			scene.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();

		internal static void Call(Component target, string methodName, object value)
		{
			// Only public methods are found here, unlike Unity, which also calls private Start,
			// Update, OnGUI and message methods.
			var method = target.GetType().GetMethod(methodName);
			if (method == null)
				return;
			var result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			if (result is IEnumerator routine)
				Resume(routine);
		}

		static void Resume(IEnumerator routine)
		{
			// A wait is due on the frame nearest to its time, which float sums of deltaTime may miss.
			if (routine.MoveNext())
				coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0) - Time.deltaTime / 2));
		}

		static void Remove(Object o)
		{
			o.destroyed = true;
			if (o is GameObject gameObject)
			{
				scene.Remove(gameObject);
				gameObject.components.ForEach(c => c.destroyed = true);
			}
		}
	}
}

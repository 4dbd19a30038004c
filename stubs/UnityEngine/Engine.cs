// Plain stand-in for the Unity engine, which is not rebuilt here: the frame loop and physics step
// that the host runs, scenes, time, input and the stored preferences.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// The host's side: it boots the engine with a builder for each level, then runs it a frame at a time.
	/// </summary>
	public static class Engine
	{
		// How near a moving body's path must pass another body's centre to touch it.
		const float contact = 0.16f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Tuple<float, MonoBehaviour, string>> invokes = new List<Tuple<float, MonoBehaviour, string>>();
		internal static List<Tuple<string, Action>> levels = new List<Tuple<string, Action>>();
		internal static int levelToLoad = -1;

		public static bool running { get; internal set; }

		/// <summary>
		/// Starts afresh, as a new run of the game: preferences are empty and level 0 is loaded.
		/// </summary>
		public static void Boot (params Tuple<string, Action>[] scenes)
		{
			levels = scenes.ToList();
			PlayerPrefs.values.Clear();
			Time.time = 0;
			running = true;
			Load(0);
		}

		static void Load (int index)
		{
			destroyQueue.AddRange(objects);
			DestroyQueued();
			invokes.Clear();
			levels[index].Item2();
		}

		static void DestroyQueued ()
		{
			foreach (GameObject g in destroyQueue.ToList())
				if (!g.destroyed)
					g.Remove();
			destroyQueue.Clear();
		}

		static List<GameObject> Live () { return objects.FindAll(g => g.live); }

		// Start comes once before a behaviour's first update.
		static void Send (string message)
		{
			foreach (MonoBehaviour m in Live().SelectMany(g => g.Behaviours()).ToList())
				if (m.enabled && m.gameObject.live)
				{
					if (!m.started)
					{
						m.started = true;
						m.Message("Start");
					}
					if (message != null)
						m.Message(message);
				}
		}

		public static void Frame ()
		{
			Time.time += Time.deltaTime;
			Send(null);
			Send("FixedUpdate");
			Step();
			Send("Update");
			Send("LateUpdate");
			foreach (var call in invokes.Where(c => c.Item1 <= Time.time).ToList())
			{
				invokes.Remove(call);
				if (call.Item2 != null)
					call.Item2.Message(call.Item3);
			}
			DestroyQueued();
			Input.keyDown = KeyCode.None;
			if (levelToLoad >= 0)
			{
				int index = levelToLoad;
				levelToLoad = -1;
				Load(index);
				foreach (GameObject g in Live())
					g.Send("OnLevelWasLoaded", index);
			}
		}

		/// <summary>
		/// Moves each moving body by its velocity. A path that passes within contact of a body's
		/// centre touches it; a touched body at rest falls over, away from the hit.
		/// </summary>
		static void Step ()
		{
			List<Rigidbody> bodies = Live().Select(g => g.rigidbody).Where(b => b != null).ToList();
			foreach (Rigidbody a in bodies.Where(b => !b.isKinematic && b.velocity.magnitude > 0))
			{
				Vector3 p0 = a.transform.position;
				Vector3 path = a.velocity * Time.deltaTime;
				foreach (Rigidbody b in bodies)
				{
					Vector3 c = b.transform.position - p0;
					float along = Mathf.Clamp(Vector3.Dot(c, path) / Vector3.Dot(path, path), 0, 1);
					if (b == a || c.magnitude <= contact || (c - path * along).magnitude > contact)
						continue;
					a.gameObject.Send("OnCollisionEnter", new Collision(b.gameObject));
					b.gameObject.Send("OnCollisionEnter", new Collision(a.gameObject));
					if (b.velocity.magnitude == 0)
						b.transform.rotation = Quaternion.AngleAxis(90, new Vector3(c.z, 0, -c.x)) * b.transform.rotation;
				}
				a.transform.position = p0 + path;
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }

		// The fixed step: one frame is one physics step.
		public static float deltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { None, Escape }

	/// <summary>
	/// The host sets the pointer and the key pressed this frame.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseButton;
		public static KeyCode keyDown;

		public static bool GetMouseButton (int button) { return button == 0 && mouseButton; }

		public static bool GetKeyDown (KeyCode key) { return key == keyDown; }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt (string key) { int v; return values.TryGetValue(key, out v) ? v : 0; }

		public static void SetInt (string key, int value) { values[key] = value; }
	}

	public static class Application
	{
		// Both take effect at the end of the frame.
		public static void LoadLevel (int index) { Engine.levelToLoad = index; }

		public static void LoadLevel (string name) { Engine.levelToLoad = Engine.levels.FindIndex(l => l.Item1 == name); }

		public static void Quit () { Engine.running = false; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.Error.WriteLine(message); }

		public static void LogError (object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Screen
	{
		public static int width = 800;
	}

	public static class RectTransformUtility
	{
		// As for a canvas drawn over the screen.
		public static Vector2 WorldToScreenPoint (Camera cam, Vector3 worldPoint) { return new Vector2(worldPoint.x, worldPoint.y); }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class MeshRenderer : Component
	{
		Material own;

		public Material material { get { return own ?? (own = new Material()); } }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Collision
	{
		public GameObject gameObject;

		internal Collision (GameObject other) { gameObject = other; }
	}

	public enum ForceMode { VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		public void AddForce (Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
				velocity = velocity + force;
		}
	}

	public enum HideFlags { None, DontSave }

	public struct RaycastHit { }

	public struct Ray { }

	public class SerializeField : Attribute { }

	public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}

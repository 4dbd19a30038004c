// Plain stand-in for the Unity engine, which is not rebuilt here: objects, components, behaviours
// and transforms.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		public HideFlags hideFlags;
		internal bool destroyed;

		// A destroyed object compares equal to null.
		static bool Dead (Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b) { return Dead(a) ? Dead(b) : ReferenceEquals(a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals(o); }
		public override int GetHashCode () { return base.GetHashCode(); }

		// Takes effect at the end of the frame.
		public static void Destroy (Object obj) { Engine.destroyQueue.Add(obj); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = ((GameObject)original).Clone(null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			// This stub always activates the copy. Unity instead keeps the original's active
			// state, so an inactive prefab would give an inactive copy.
			clone.SetActive(true);
			foreach (GameObject g in clone.Tree())
			{
				g.Send("Awake");
				g.Send("OnEnable");
			}
			return clone;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		List<Component> components = new List<Component>();
		bool active = true;

		// A Transform type among the components becomes the object's transform.
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			Type t = Array.Find(types, c => typeof(Transform).IsAssignableFrom(c)) ?? typeof(Transform);
			transform = (Transform)Attach((Component)Activator.CreateInstance(t));
			Engine.objects.Add(this);
			foreach (Type c in types)
				if (c != t)
					AddComponent(c);
		}

		Component Attach (Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent (Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type));
			MonoBehaviour m = c as MonoBehaviour;
			if (live && m != null)
			{
				m.Message("Awake");
				m.Message("OnEnable");
			}
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T> () where T : Component { return (T)components.Find(c => c is T); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// Only the flag changes here. Unity would also send OnEnable or OnDisable, and Awake on
		/// first activation.
		/// </summary>
		public void SetActive (bool value) { active = value; }

		internal bool live { get { return !destroyed && active && (transform.parent is null || transform.parent.gameObject.live); } }

		internal List<MonoBehaviour> Behaviours () { return components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c); }

		internal List<GameObject> Tree ()
		{
			List<GameObject> all = new List<GameObject> { this };
			for (int i = 0; i < transform.childCount; i++)
				all.AddRange(transform.GetChild(i).gameObject.Tree());
			return all;
		}

		// Sends a message to the enabled behaviours of a live object.
		internal void Send (string message, params object[] args)
		{
			foreach (MonoBehaviour m in Behaviours())
				if (m.enabled && live)
					m.Message(message, args);
		}

		internal GameObject Clone (Transform parent)
		{
			// Components are copied field by field, so references to objects inside the copied
			// tree still point at the original. Unity remaps them to the copies.
			GameObject g = (GameObject)MemberwiseClone();
			g.components = new List<Component>();
			foreach (Component c in components)
				g.Attach(c.Copy());
			g.transform = g.GetComponent<Transform>();
			g.transform.children = new List<Transform>();
			g.transform.Adopt(parent);
			Engine.objects.Add(g);
			foreach (Transform child in transform.children)
				child.gameObject.Clone(g.transform);
			return g;
		}

		internal void Remove ()
		{
			foreach (GameObject g in Tree())
			{
				// Only OnDestroy is sent; Unity sends OnDisable to enabled behaviours first.
				foreach (MonoBehaviour m in g.Behaviours())
					m.Message("OnDestroy");
				g.destroyed = true;
				Engine.objects.Remove(g);
			}
			if (!(transform.parent is null))
				transform.parent.children.Remove(transform);
		}

		public static GameObject Find (string name) { return Engine.objects.Find(g => g.live && g.name == name); }

		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.Find(g => g.live && g.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual Component Copy () { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override Component Copy ()
		{
			MonoBehaviour m = (MonoBehaviour)base.Copy();
			m.started = false;
			return m;
		}

		// Calls a message method by name, as the engine does, if the script has one.
		internal void Message (string name, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		public void Invoke (string methodName, float time) { Engine.invokes.Add(Tuple.Create(Time.time + time, this, methodName)); }

		public static void print (object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		internal void Adopt (Transform parent)
		{
			parentTransform = parent;
			if (!(parent is null))
				parent.children.Add(this);
		}

		// Keeps the world pose, as the engine does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (!(parentTransform is null))
					parentTransform.children.Remove(this);
				Adopt(value);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform is null ? value : parentTransform.rotation.Inverse() * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : parentTransform.rotation.Inverse() * value; }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) { return children[index]; }

		public void Translate (float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.magnitude > 0)
				rotation = Quaternion.Euler(new Vector3((float)(-Math.Asin(d.y / d.magnitude) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0));
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}

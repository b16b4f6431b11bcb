// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform): not the engine, only the members the game's scripts and the example
// call. A destroyed object compares equal to null, as in the engine. The frame loop is in Engine.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_Destroyed;

		internal virtual bool IsGone { get { return m_Destroyed; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsGone; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			return (aNull || bNull) ? (aNull && bNull) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Copies a prefab (or any object) into the running scene with its field values.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.active = source.active;
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			for (int ii = 1; ii < source.m_Components.Count; ++ii)
			{
				Component c = source.m_Components[ii].Clone();
				c.gameObject = copy;
				copy.m_Components.Add(c);
			}
			// Every component is in place before the first one wakes.
			if (Engine.InFrame)
			{
				foreach (Component c in copy.m_Components.ToArray())
				{
					if (c is MonoBehaviour b)
						Engine.Awaken(b);
				}
			}
			return copy;
		}

		// The object goes at the end of the frame.
		public static void Destroy(GameObject obj)
		{
			obj.m_PendingDestroy = true;
		}

		// Active objects' components of type T.
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.Scene)
			{
				if (go.active && !go.m_Destroyed)
				{
					foreach (Component c in go.m_Components)
					{
						if (c is T t)
							found.Add(t);
					}
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_PendingDestroy;

		public bool active = true;

		public GameObject() : this("GameObject")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			m_Components.Add(t);
			Engine.Scene.Add(this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in m_Components)
			{
				if (c is T t)
					return t;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		// A component added while a frame runs wakes at once; one added while the scene is built
		// wakes at the start of the next frame, as scene loading does.
		internal void Attach(Component c)
		{
			c.gameObject = this;
			m_Components.Add(c);
			if (Engine.InFrame && c is MonoBehaviour b)
				Engine.Awaken(b);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		internal override bool IsGone { get { return ReferenceEquals(gameObject, null) || gameObject.m_Destroyed; } }

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		internal override Component Clone()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Clone();
			copy.m_Awoken = copy.m_Started = false;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 localEulerAngles
		{
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public void Rotate(float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}

		// The old engine call: turns about a world axis through the object's own position, by an
		// angle in radians.
		public void RotateAround(Vector3 axis, float angle)
		{
			localRotation = Quaternion.AngleAxis(angle / Mathf.Deg2Rad, axis) * localRotation;
		}
	}
}

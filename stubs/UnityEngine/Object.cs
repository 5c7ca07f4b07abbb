// Stand-in for the engine (not the engine itself): objects, components, transforms and coroutines,
// with only the members that the game's scripts, the host and the plug-in stand-ins call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		string m_name;
		internal bool destroyed;

		public virtual string name {
			get { return m_name; }
			set { m_name = value; }
		}

		internal virtual bool alive {
			get { return !destroyed; }
		}

		static bool isNull(Object o) {
			return (object)o == null || !o.alive;
		}

		/// <summary>
		/// A destroyed object counts as null, as the engine's objects do.
		/// </summary>
		public static implicit operator bool(Object o) {
			return !isNull(o);
		}

		public static bool operator ==(Object a, Object b) {
			if (isNull(a) || isNull(b)) return isNull(a) && isNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		/// <summary>
		/// Clones a GameObject with its children and components; the clone's behaviours wake at once.
		/// </summary>
		public static Object Instantiate(Object original) {
			// Only a GameObject can be cloned here, and any other Object fails the cast, while
			// Unity also clones a component together with its game object.
			GameObject clone = ((GameObject)original).clone(null);
			clone.name = original.name + "(Clone)";
			Engine.activate(clone, true);
			return clone;
		}

		/// <summary>
		/// The active objects, or components on active objects, of the scene.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (go is T) found.Add(go as T);
				foreach (Component c in go.components) {
					if (c is T) found.Add(c as T);
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool template;
		bool m_active = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			transform = attach(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf {
			get { return m_active; }
		}

		public bool activeInHierarchy {
			get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public void SetActive(bool value) {
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			if (was != activeInHierarchy) Engine.activate(this, value);
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) return (T)c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component {
			if (!activeInHierarchy) return null;
			T found = GetComponent<T>();
			foreach (Transform child in transform.children) {
				if (found == null) found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = attach(new T());
			Engine.added(c);
			return c;
		}

		/// <summary>
		/// Poses nothing: there is nothing to draw.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time) {
		}

		/// <summary>
		/// Names are compared whole here, while Unity also treats a name containing / as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy && go.name == name) return go;
			}
			return null;
		}

		internal T attach<T>(T c) where T : Component {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		internal GameObject clone(Transform parent) {
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.m_active = m_active;
			go.transform.copy(transform, parent);
			foreach (Component c in components) {
				if (c != transform) go.attach(c.copy());
			}
			foreach (Transform child in transform.children) {
				child.gameObject.clone(go.transform);
			}
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool alive {
			get { return !destroyed && gameObject.alive; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, enabledNow;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.startCoroutine(this, routine);
		}

		internal override Component copy() {
			MonoBehaviour b = (MonoBehaviour)base.copy();
			b.awoken = b.started = b.enabledNow = false;
			return b;
		}
	}

	/// <summary>
	/// Positions add up along the parents; rotation and scale stay local.
	/// </summary>
	public class Transform : Component {
		Transform m_parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return m_parent; }
			set {
				Vector3 world = position;
				if (m_parent != null) m_parent.children.Remove(this);
				m_parent = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position {
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public void Translate(Vector3 translation) {
			// This moves along the world axes, while Unity's Translate without a space argument
			// moves along the object's own rotated axes.
			position = position + translation;
		}

		internal void copy(Transform from, Transform parent) {
			localPosition = from.localPosition;
			localRotation = from.localRotation;
			localScale = from.localScale;
			m_parent = parent;
			if (parent != null) parent.children.Add(this);
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal double resumeAt;
		internal bool stopped;
	}

	public sealed class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}

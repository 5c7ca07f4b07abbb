// Stand-in for the engine's player loop (not the engine itself): scenes, frames, messages sent by
// name, coroutines, mouse clicks and trigger contacts. The host registers the scenes and steps the
// frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		public const float frameTime = 1f / 60;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static double time;
		internal static string scene, pendingScene;
		static int frame;
		static bool loading, mouseWasDown;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>
		/// Disables and destroys the scene's objects, then builds the named one. Its objects wake only
		/// after the whole scene is built, with their public fields set.
		/// </summary>
		public static void LoadScene(string name) {
			foreach (GameObject go in objects.ToArray()) {
				foreach (MonoBehaviour b in behaviours(go)) disable(b);
				go.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			contacts.Clear();
			pendingScene = null;
			scene = name;
			loading = true;
			try {
				scenes[name]();
			} finally {
				loading = false;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				foreach (MonoBehaviour b in behaviours(go)) wake(b);
			}
		}

		/// <summary>
		/// One frame: Start, physics and triggers, OnMouseDown, Update, coroutines, then a pending
		/// LoadLevel.
		/// </summary>
		public static void Frame() {
			frame++;
			time += frameTime;
			foreach (MonoBehaviour b in active()) {
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					send(b, "Start");
				}
			}
			physics();
			bool down = Input.GetMouseButton(0);
			RaycastHit hit;
			if (down && !mouseWasDown && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity)) {
				sendAll(hit.transform.gameObject, "OnMouseDown");
			}
			mouseWasDown = down;
			foreach (MonoBehaviour b in active()) {
				if (b.started && b.gameObject.activeInHierarchy) send(b, "Update");
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.stopped && co.frame < frame && time >= co.resumeAt - 1e-6) step(co);
			}
			coroutines.RemoveAll(co => co.stopped);
			if (pendingScene != null) LoadScene(pendingScene);
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--) Frame();
		}

		/// <summary>
		/// Sends a message to every active behaviour, as the engine does with OnApplicationPause.
		/// </summary>
		public static void SendToAll(string message, params object[] args) {
			foreach (MonoBehaviour b in active()) send(b, message, args);
		}

		internal static void sendAll(GameObject go, string message, params object[] args) {
			foreach (MonoBehaviour b in behaviours(go)) send(b, message, args);
		}

		/// <summary>
		/// Calls the behaviour's method of that name, private or public. Its exceptions are not
		/// swallowed.
		/// </summary>
		static void send(MonoBehaviour b, string message, params object[] args) {
			string key = b.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = m;
			}
			if (m == null) return;
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static MonoBehaviour[] behaviours(GameObject go) {
			return go.components.OfType<MonoBehaviour>().ToArray();
		}

		static MonoBehaviour[] active() {
			return objects.Where(go => go.activeInHierarchy).SelectMany(behaviours).ToArray();
		}

		/// <summary>
		/// Turning an object on wakes its behaviours and its active children's (Awake the first time,
		/// then OnEnable); turning it off calls OnDisable and stops their coroutines.
		/// </summary>
		internal static void activate(GameObject go, bool on) {
			if (loading || go.template || go.destroyed) return;
			foreach (MonoBehaviour b in behaviours(go)) {
				if (on) wake(b);
				else disable(b);
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) activate(child.gameObject, on);
			}
		}

		/// <summary>
		/// Unset public arrays become empty; a behaviour added at run time wakes at once.
		/// </summary>
		internal static void added(Component c) {
			foreach (FieldInfo f in c.GetType().GetFields()) {
				if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !loading && !c.gameObject.template && c.gameObject.activeInHierarchy) wake(b);
		}

		/// <summary>
		/// A prefab leaves the scene: it is never woken, updated or destroyed.
		/// </summary>
		internal static void detach(GameObject go) {
			go.template = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) detach(child.gameObject);
		}

		static void wake(MonoBehaviour b) {
			if (!b.awoken) {
				b.awoken = true;
				send(b, "Awake");
			}
			if (!b.enabledNow && b.gameObject.activeInHierarchy) {
				b.enabledNow = true;
				send(b, "OnEnable");
			}
		}

		static void disable(MonoBehaviour b) {
			if (b.enabledNow) {
				b.enabledNow = false;
				send(b, "OnDisable");
			}
			foreach (Coroutine co in coroutines) {
				if (co.owner == b) co.stopped = true;
			}
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			step(co);
			return co;
		}

		/// <summary>
		/// Runs a coroutine to its next yield: WaitForSeconds waits that much game time, anything
		/// else a frame.
		/// </summary>
		static void step(Coroutine co) {
			if (!co.routine.MoveNext()) {
				co.stopped = true;
				return;
			}
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.frame = frame;
			co.resumeAt = time + (wait != null ? wait.seconds : 0);
		}

		/// <summary>
		/// Moves the bodies, then sends OnTriggerEnter to both sides of each new overlap between a
		/// body's collider and another active collider.
		/// </summary>
		static void physics() {
			BoxCollider[] colliders = Object.FindObjectsOfType<BoxCollider>();
			Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
			foreach (Rigidbody body in bodies) body.step();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			foreach (Rigidbody body in bodies) {
				BoxCollider own = body.GetComponent<BoxCollider>();
				if (own == null) continue;
				foreach (BoxCollider other in colliders) {
					if (other.gameObject != body.gameObject && own.overlaps(other)) now.Add(Tuple.Create<Collider, Collider>(own, other));
				}
			}
			foreach (Tuple<Collider, Collider> pair in now) {
				if (contacts.Contains(pair) || !pair.Item1.gameObject.activeInHierarchy || !pair.Item2.gameObject.activeInHierarchy) continue;
				sendAll(pair.Item1.gameObject, "OnTriggerEnter", pair.Item2);
				sendAll(pair.Item2.gameObject, "OnTriggerEnter", pair.Item1);
			}
			contacts = now;
		}
	}
}

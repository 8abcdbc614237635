// Stand-in for the Unity player that runs the scripts: it has no equal in Unity. The example and
// the tests use it in the host's place to run frames, press keys and click objects; the engine's
// own types call into it for messages, coroutines, Instantiate, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine {
	public static class Host {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroying = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static KeyCode? pressed;

		public static IEnumerable<GameObject> roots { get { return objects.Where(g => g.transform.parent == null).ToArray(); } }

		/// <summary>
		/// One frame: Start and Update of the active behaviours, the coroutines, then the end of the
		/// frame (WaitForEndOfFrame, a pending scene load, deferred destroys).
		/// </summary>
		public static void frame(float seconds = 1 / 60f) {
			Time.frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.unscaledTime += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.down = pressed;
			pressed = null;
			MonoBehaviour[] active = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour b in active.Where(b => !b.started && b.gameObject.activeInHierarchy)) {
				b.started = true;
				send(b, "Start");
			}
			foreach (MonoBehaviour b in active.Where(b => b.enabled && b.gameObject.activeInHierarchy)) {
				send(b, "Update");
			}
			step(false);
			step(true);
			SceneManager.loadPending();
			foreach (GameObject g in destroying.ToArray()) {
				destroyNow(g);
			}
			destroying.Clear();
			Input.down = null;
		}

		public static void run(float seconds) {
			for (float t = 0; t < seconds - 0.0001f; t += 1 / 60f) {
				frame();
			}
		}

		public static void pressKey(KeyCode key) {
			pressed = key;
		}

		/// <summary>
		/// A tap: a UI button calls onClick when it is active, interactable and the raycaster above it
		/// is enabled; any other object gets OnMouseUpAsButton, as a collider's click would.
		/// </summary>
		public static void click(GameObject g) {
			Button b = g.GetComponent<Button>();
			if (b == null) {
				g.SendMessage("OnMouseUpAsButton");
				return;
			}
			Transform t = g.transform;
			while (t != null && t.GetComponent<GraphicRaycaster>() == null) {
				t = t.parent;
			}
			if (g.activeInHierarchy && b.interactable && t != null && t.GetComponent<GraphicRaycaster>().enabled) {
				b.onClick.Invoke();
			}
		}

		/// <summary>
		/// Destroys every object at once and stops all coroutines, for a fresh start.
		/// </summary>
		public static void reset() {
			foreach (GameObject g in roots) {
				destroyNow(g);
			}
			routines.Clear();
			destroying.Clear();
			Time.timeScale = 1;
		}

		internal static void send(Component c, string name) {
			MethodInfo m;
			if (!methods.TryGetValue((c.GetType(), name), out m)) {
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType) {
					m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(c.GetType(), name)] = m;
			}
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static void wake(Component c, bool on) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) {
				return;
			}
			if (on && !b.awoken) {
				b.awoken = true;
				send(b, "Awake");
			}
			if (b.enabled) {
				send(b, on ? "OnEnable" : "OnDisable");
			}
			if (!on) {
				stopCoroutines(b);
			}
		}

		internal static void stopCoroutines(MonoBehaviour b) {
			routines.RemoveAll(r => r.owner == b);
		}

		/// <summary>
		/// The object went active or inactive in the hierarchy: its components and active children
		/// get their messages, and coroutines stop on the way down.
		/// </summary>
		internal static void changed(GameObject g, bool on) {
			foreach (Component c in g.components.ToArray()) {
				if (g.activeInHierarchy == on) {
					wake(c, on);
				}
			}
			foreach (Transform child in g.transform) {
				if (child.gameObject.activeSelf) {
					changed(child.gameObject, on);
				}
			}
		}

		internal static void destroyNow(GameObject g) {
			if (g.destroyed) {
				return;
			}
			g.SetActive(false);
			kill(g);
			g.transform.SetParent(null);
		}

		static void kill(GameObject g) {
			foreach (Transform child in g.transform) {
				kill(child.gameObject);
			}
			foreach (Component c in g.components) {
				if (c is MonoBehaviour b && b.awoken) {
					send(b, "OnDestroy");
				}
				c.destroyed = true;
			}
			g.destroyed = true;
			objects.Remove(g);
		}

		internal static void startCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			advance(r);
		}

		static void advance(Routine r) {
			r.frame = Time.frameCount;
			if (!r.body.MoveNext()) {
				routines.Remove(r);
			}
		}

		static void step(bool endOfFrame) {
			foreach (Routine r in routines.ToArray()) {
				object w = r.body.Current;
				bool go = endOfFrame ? w is WaitForEndOfFrame : w == null ? Time.frameCount > r.frame : w is YieldInstruction y && y.done != null && y.done();
				if (go && routines.Contains(r)) {
					advance(r);
				}
			}
		}

		/// <summary>
		/// Copies the tree with its components; what pointed into the original points into the copy.
		/// </summary>
		internal static GameObject instantiate(GameObject original, Transform parent) {
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = copyTree(original, map);
			foreach (KeyValuePair<object, object> pair in map.ToArray()) {
				if (pair.Key is Component) {
					copyFields(pair.Key, pair.Value, map);
				}
			}
			copy.transform.SetParent(parent);
			if (copy.activeInHierarchy) {
				changed(copy, true);
			}
			return copy;
		}

		static GameObject copyTree(GameObject g, Dictionary<object, object> map) {
			GameObject copy = new GameObject(g.name) { activeSelf = g.activeSelf };
			map[g] = copy;
			map[g.transform] = copy.transform;
			foreach (Component c in g.components.Skip(1)) {
				Component k = (Component)Activator.CreateInstance(c.GetType());
				k.gameObject = copy;
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in g.transform) {
				copyTree(child.gameObject, map).transform.SetParent(copy.transform);
			}
			return copy;
		}

		static void copyFields(object from, object to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
					f.SetValue(to, copyValue(f.GetValue(from), map));
				}
			}
		}

		static object copyValue(object v, Dictionary<object, object> map) {
			object copy = null;
			if (v == null || map.TryGetValue(v, out copy)) {
				return copy;
			}
			Type t = v.GetType();
			if (v is Array a) {
				Array c = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) {
					c.SetValue(copyValue(a.GetValue(i), map), i);
				}
				return c;
			}
			if (v is Delegate d) {
				Delegate all = null;
				foreach (Delegate x in d.GetInvocationList()) {
					all = Delegate.Combine(all, x.Method.IsStatic ? x : Delegate.CreateDelegate(t, copyValue(x.Target, map), x.Method));
				}
				return all;
			}
			// [Serializable] items and the closures of listeners are copied with what they point at.
			if (t.IsClass && !(v is string) && !(v is Object) && (t.IsDefined(typeof(SerializableAttribute)) || t.IsDefined(typeof(CompilerGeneratedAttribute)))) {
				copy = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				copyFields(v, copy, map);
				return copy;
			}
			return v;
		}
	}
}

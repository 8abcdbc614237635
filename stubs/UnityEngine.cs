// Stand-in for the Unity engine's core types: only the members that the scripts, the example and
// the tests call. The frame loop, messages, coroutines and Instantiate live in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public string name { get; set; }

		static bool alive(Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return alive(a) ? ReferenceEquals(a, b) : !alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// worldPositionStays is ignored here, while Unity uses it to choose between keeping the
		/// copy's world position and keeping its local one under the parent.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays) {
			return Host.instantiate(original, parent);
		}

		/// <summary>
		/// A component is only marked destroyed and stays in its GameObject's list, so GetComponent
		/// still returns it; Unity removes it from the GameObject.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject g) {
				Host.destroying.Add(g);
			} else {
				obj.destroyed = true;
			}
		}

		/// <summary>
		/// The cast throws for a Component; Unity accepts one and keeps its GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject g in Host.objects) {
				T c = g.activeInHierarchy ? g.GetComponent<T>() : null;
				if (c != null) {
					return c;
				}
			}
			return null;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name) {
			this.name = name;
			components.Add(new RectTransform { gameObject = this });
			Host.objects.Add(this);
		}

		public void SetActive(bool value) {
			if (destroyed) {
				throw new MissingReferenceException("The GameObject " + name + " has been destroyed");
			}
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) {
				Host.changed(this, !was);
			}
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T t) {
					return t;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			if (activeInHierarchy) {
				Host.wake(c, true);
			}
			return c;
		}

		public void SendMessage(string methodName) {
			foreach (Component c in components.ToArray()) {
				Host.send(c, methodName);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) {
			Host.startCoroutine(this, routine);
		}

		public void StopAllCoroutines() {
			Host.stopCoroutines(this);
		}
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException(string message) : base(message) { }
	}

	public class ScriptableObject : Object {
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Quaternion rotation;

		public Vector3 position {
			// Only the parents' positions are added here; Unity's world position also applies
			// their rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>
		/// localPosition is kept, so the world position moves with the new parent; Unity's
		/// SetParent keeps the world position by default.
		/// </summary>
		public void SetParent(Transform p) {
			if (parent != null) {
				parent.children.Remove(this);
			}
			parent = p;
			if (p != null) {
				p.children.Add(this);
			}
		}

		public void SetAsLastSibling() { SetSiblingIndex(parent.children.Count - 1); }
		public int GetSiblingIndex() { return parent.children.IndexOf(this); }

		public void SetSiblingIndex(int index) {
			parent.children.Remove(this);
			parent.children.Insert(Math.Max(0, index), this);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform {
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time {
		public static float time, deltaTime, unscaledTime, unscaledDeltaTime, timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static KeyCode? down;
		public static bool GetKeyDown(KeyCode key) { return down == key; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	public static class Application {
		public static event Action quitting;

		// A folder of the working directory, or the one PERSISTENT_DATA_PATH names.
		public static string persistentDataPath {
			get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "persistentData").FullName; }
		}

		// Unity's player ends after quitting is raised; the example ends its program there.
		public static void Quit() {
			PlayerPrefs.Save();
			quitting?.Invoke();
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public class Animator : Behaviour {
		/// <summary>
		/// string.GetHashCode can differ between processes in .NET, unlike Unity's hash, which
		/// stays the same from run to run.
		/// </summary>
		public static int StringToHash(string name) { return name.GetHashCode(); }
	}

	public class YieldInstruction {
		internal Func<bool> done;
	}

	public class WaitForEndOfFrame : YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		public WaitForSeconds(float seconds) { float end = Time.time + seconds; done = () => Time.time >= end; }
	}

	public class WaitForSecondsRealtime : YieldInstruction {
		public WaitForSecondsRealtime(float seconds) { float end = Time.unscaledTime + seconds; done = () => Time.unscaledTime >= end; }
	}

	public class CreateAssetMenuAttribute : Attribute {
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public class Sprite : Object {
	}

	public class Material : Object {
	}

	public class AudioClip : Object {
	}

	public class MeshRenderer : Component {
		public Material material;
	}

	public class TextMesh : Component {
		public string text = string.Empty;
	}

	// Sound is a device: playing prints the clip's name.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Console.WriteLine("music: " + clip.name); }
		public void Stop() { isPlaying = false; Console.WriteLine("music stopped"); }
		public void PlayOneShot(AudioClip c) { Console.WriteLine("sound: " + c.name); }
	}
}

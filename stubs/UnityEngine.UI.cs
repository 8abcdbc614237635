// Stand-in for Unity's UI (UnityEngine.UI) and UnityEngine.Events: the members the scripts, the
// example and the tests use. A click reaches a Button through Host.click.
using System;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public class UnityEvent {
		public UnityAction calls;
		public void AddListener(UnityAction call) { calls += call; }
		public void RemoveAllListeners() { calls = null; }
		public void Invoke() { calls?.Invoke(); }
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}

	public class Text : MonoBehaviour {
		public string text = string.Empty;
	}

	public class RawImage : MonoBehaviour {
		public Texture texture;
	}

	public class Button : MonoBehaviour {
		public UnityEvent onClick = new UnityEvent();
		public bool interactable = true;
	}

	public class GraphicRaycaster : MonoBehaviour {
	}
}

// Stand-in for Unity's UnityEngine.SceneManagement: a scene is only its name; loading one destroys
// the roots not kept by DontDestroyOnLoad and raises sceneLoaded, where the example builds it.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager {
		static Scene active;
		static string pending;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }

		// Takes effect at the end of the frame.
		public static void LoadScene(string sceneName) { pending = sceneName; }

		internal static void loadPending() {
			if (pending == null) {
				return;
			}
			foreach (GameObject g in Host.roots) {
				if (!g.kept) {
					Host.destroyNow(g);
				}
			}
			active.name = pending;
			pending = null;
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}

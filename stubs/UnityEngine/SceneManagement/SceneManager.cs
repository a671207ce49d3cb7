// Stand-in for UnityEngine.SceneManagement (Unity engine, not available on .NET): scenes are built by the host's builders.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		string sceneName;
		internal Scene(string name) { sceneName = name; }
		public string name { get { return sceneName; } }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
		/// <summary>
		/// Ignores mode, so an Additive load acts as Single, unlike Unity.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(sceneName); }

		internal static void RaiseSceneLoaded(string name)
		{
			if (sceneLoaded == null) return;
			foreach (Delegate d in sceneLoaded.GetInvocationList())
			{
				try { ((Action<Scene, LoadSceneMode>)d)(new Scene(name), LoadSceneMode.Single); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}

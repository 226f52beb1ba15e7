// Stand-in for UnityEngine.SceneManagement (Scene, SceneManager) and AsyncOperation: scenes are registered by the host (stand-in only), not read from files. Written for this project's scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			progress = 1f;
			isDone = true;
			try { completed?.Invoke(this); }
			catch (Exception e) { Engine.Report(e); }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene : IEquatable<Scene>
	{
		readonly int handle;
		internal Scene(int handle) => this.handle = handle;

		SceneManager.SceneData Data => SceneManager.loaded.TryGetValue(handle, out SceneManager.SceneData d) ? d : null;

		public string name => Data?.name;
		public bool isLoaded => Data != null;
		internal int handleId => handle;

		public GameObject[] GetRootGameObjects()
		{
			int h = handle;
			return Engine.objects.Where(g => !g.destroyed && g.transform.parent == null && g.sceneHandle == h).ToArray();
		}

		public bool Equals(Scene o) => handle == o.handle;
		public override bool Equals(object o) => o is Scene s && Equals(s);
		public override int GetHashCode() => handle;
	}

	public static class SceneManager
	{
		internal class SceneData { public string name; public int buildIndex; public Action build; }

		class Load { public SceneData scene; public LoadSceneMode mode; public AsyncOperation op; public int frames; }

		internal static readonly Dictionary<int, SceneData> loaded = new Dictionary<int, SceneData>();
		static readonly List<SceneData> registered = new List<SceneData>();
		static readonly List<Load> queue = new List<Load>();
		static int nextHandle, activeHandle, buildHandle;
		static bool started;
		internal static int DontDestroyScene { get; private set; }

		static SceneManager() => Reset();

		internal static int CurrentBuildHandle => buildHandle != 0 ? buildHandle : activeHandle;

		// Stand-in only: what a scene holds. Loading the scene runs build; the root objects it creates belong to the scene.
		public static void Register(string name, int buildIndex, Action build)
		{
			registered.RemoveAll(s => s.name == name || s.buildIndex == buildIndex);
			registered.Add(new SceneData { name = name, buildIndex = buildIndex, build = build });
		}

		internal static void Reset()
		{
			loaded.Clear(); registered.Clear(); queue.Clear();
			nextHandle = 0; buildHandle = 0;
			activeHandle = Add(new SceneData { name = "Untitled", buildIndex = -1 });
			DontDestroyScene = Add(new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 });
		}

		static int Add(SceneData d)
		{
			loaded[++nextHandle] = d;
			return nextHandle;
		}

		public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(p => p.Key != DontDestroyScene && (p.Value.name == name || System.IO.Path.GetFileNameWithoutExtension(name) == p.Value.name)).Key);

		/// <summary>
		/// This synchronous load is only queued here and is applied by Tick: progress is 0.45 after
		/// the first Tick and 0.9 after the second, and the scene is built on the third, whereas
		/// Unity's LoadScene completes in the next frame.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(registered.Find(s => s.name == sceneName), sceneName, mode);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(registered.Find(s => s.name == sceneName), sceneName, mode);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(registered.Find(s => s.buildIndex == sceneBuildIndex), "#" + sceneBuildIndex, mode);

		static AsyncOperation Queue(SceneData scene, string what, LoadSceneMode mode)
		{
			if (scene == null)
			{
				Debug.LogError($"Scene '{what}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			Load load = new Load { scene = scene, mode = mode, op = new AsyncOperation() };
			queue.Add(load);
			return load.op;
		}

		static void Unload(Scene scene)
		{
			foreach (GameObject go in scene.GetRootGameObjects()) Engine.DestroyNow(go);
			loaded.Remove(scene.handleId);
		}

		internal static void Tick()
		{
			if (queue.Count == 0) return;
			Load load = queue[0];
			load.frames++;
			if (load.op.progress < 0.9f)
			{
				load.op.progress = Math.Min(0.9f, load.frames * 0.45f);
				return;
			}
			if (!load.op.allowSceneActivation) return;
			queue.RemoveAt(0);
			if (load.mode == LoadSceneMode.Single)
				foreach (int h in loaded.Keys.ToArray())
					if (h != DontDestroyScene) Unload(new Scene(h));
			int handle = Add(new SceneData { name = load.scene.name, buildIndex = load.scene.buildIndex });
			if (load.mode == LoadSceneMode.Single || !loaded.ContainsKey(activeHandle)) activeHandle = handle;
			bool first = !started;
			if (first) { started = true; Engine.RunInitializeOnLoad(false); }
			int previous = buildHandle;
			buildHandle = handle;
			Engine.BeginDefer();
			try { load.scene.build?.Invoke(); }
			catch (Exception e) { Engine.Report(e); }
			finally { buildHandle = previous; }
			Engine.EndDefer();
			if (first) Engine.RunInitializeOnLoad(true);
			load.op.Complete();
		}
	}
}

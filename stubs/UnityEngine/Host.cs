// Stand-in for the Unity engine: the host side that plays Unity's part (frame loop, scenes, filling serialized references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class PlayerHost
	{
		public static string DataPath { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Data");
		public static string PersistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PlayerData");
		public static float FrameTime { get; set; } = 1f / 30f;
		public static int ScreenWidth { get; set; } = 1280;
		public static int ScreenHeight { get; set; } = 720;
		public static string CurrentScene { get; private set; } = "";
		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static bool inFrame;
		static bool quitSent;
		static string pendingScene;
		static bool pendingAdditive;
		static AsyncOperation pendingOperation;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name) { RequestScene(name, false, null); }

		/// <summary>The key is down (Input.GetKeyDown) during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

		internal static bool IsLoadingScene { get { return pendingScene != null; } }

		internal static AsyncOperation RequestScene(string name, bool additive, AsyncOperation op)
		{
			pendingScene = name;
			pendingAdditive = additive;
			pendingOperation = op;
			// Outside a frame the scene loads at once; Unity loads it in the next frame.
			if (!inFrame) FinishSceneLoad();
			return op;
		}

		static void FinishSceneLoad()
		{
			string name = pendingScene;
			bool additive = pendingAdditive;
			AsyncOperation op = pendingOperation;
			pendingScene = null;
			pendingOperation = null;
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				if (op != null) op.done = true;
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				CurrentScene = name;
			}
			build();
			// The level passed is the scene's position in registration order; Unity passes its
			// build index.
			int level = scenes.Keys.ToList().IndexOf(name);
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.live) Send(mb, "OnLevelWasLoaded", level);
			if (op != null) op.done = true;
		}

		// One frame: Start, Invoke and coroutines due, rigidbodies, Update, animators, LateUpdate, end-of-frame coroutines, destroys, scene load; then time moves on.
		public static void Step()
		{
			inFrame = true;
			try
			{
				RunStarts();
				RunInvokes();
				// Due coroutines resume here, before Update; Unity resumes yield-null and timed
				// waits after every Update has run.
				RunCoroutines(false);
				RunStarts();
				// Rigidbodies move once per frame by the frame's deltaTime; Unity steps physics at
				// a fixed timestep, zero or more times a frame.
				foreach (GameObject go in objects.ToArray())
					if (go.activeInHierarchy)
						foreach (Rigidbody body in go.GetComponents<Rigidbody>()) body.Move(Time.deltaTime);
				CallAll("Update");
				foreach (GameObject go in objects.ToArray())
					if (go.activeInHierarchy)
						foreach (Animator animator in go.GetComponents<Animator>())
							if (animator.enabled) animator.Advance(Time.deltaTime);
				CallAll("LateUpdate");
				RunCoroutines(true);
				RunDestroys();
				if (pendingScene != null) FinishSceneLoad();
			}
			finally { inFrame = false; Input.keysDown.Clear(); }
			// Time moves by the fixed FrameTime, not by the elapsed real time Unity uses.
			Time.Advance(FrameTime);
			if (QuitRequested && !quitSent) Quit();
		}

		// The game quits at the end of the frame in which Application.Quit was called.
		static void Quit()
		{
			quitSent = true;
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.live) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static T AddFilled<T>(GameObject go) where T : Component { return (T)AddFilled(go, typeof(T), 0); }

		public static Component AddFilled(GameObject go, Type type) { return AddFilled(go, type, 0); }

		public static GameObject CreateRoot(string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			foreach (Type t in components) AddFilled(go, t, 0);
			return go;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			scenes.Clear();
			ClearPrefabs();
			javaMethods.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			pendingScene = null;
			pendingOperation = null;
			CurrentScene = "";
			QuitRequested = false;
			quitSent = false;
			Time.Reset();
		}

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started || !mb.live || mb.destroyed) continue;
				mb.started = true;
				object r = Call(mb, "Start");
				if (r is IEnumerator e && mb.live) StartCoroutine(mb, e, null);
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.live && !mb.destroyed) Call(mb, message);
		}

		// Every object of the type in the scene: GameObjects and components, on active objects only unless includeInactive.
		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
	}
}

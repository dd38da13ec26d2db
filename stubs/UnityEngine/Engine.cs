// Stand-in for the Unity player loop: the frame loop that the host and the tests drive, with simulated time, the life-cycle calls, coroutines, Invoke and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> s_delayedDestroys = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string s_pendingScene;
		static AsyncOperation s_pendingOperation;
		static bool s_pendingArmed;

		/// <summary>Simulated seconds of one frame (unscaled).</summary>
		public static float frameDelta = 0.02f;

		/// <summary>Called on every fixed step, after the FixedUpdate pass and the rigidbodies' step and before that step's coroutines (so before the frame's Update), for the host and the tests to watch.</summary>
		public static event Action FixedStep;

		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static void Unregister(GameObject go) { s_objects.Remove(go); }
		internal static IEnumerable<GameObject> AllObjects() { return s_objects.Where(g => !g.m_destroyed && !g.m_asset).ToList(); }

		/// <summary>Runs the builder when the scene of that name loads.</summary>
		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		/// <summary>Destroys every object and clears time, input, prefs cache, scenes, the random stream and the platform SDKs' state: a fresh player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToList()) go.DestroyNow();
			s_objects.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear(); s_delayedDestroys.Clear(); s_scenes.Clear();
			s_pendingScene = null; s_pendingOperation = null;
			FixedStep = null;
			frameDelta = 0.02f;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			PlayerPrefs.Reload();
			Resources.Reset();
			Localization.Reset();
			Random.InitState(0);
			NMSession.Reset();
			GameCenterManager.Reset();
			GooglePlayGames.PlayGamesPlatform.Reset();
			NMFacebook.Reset();
			NMShare.Reset();
			NMUiView.Reset();
		}

		/// <summary>Runs frames one after another.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Runs frames until the condition holds or the simulated seconds run out; returns whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
		{
			float end = Time.unscaledTime + maxSeconds;
			while (!condition())
			{
				if (Time.unscaledTime >= end) return false;
				Frame();
			}
			return true;
		}

		/// <summary>Runs frames for the given simulated seconds.</summary>
		public static void RunFor(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end - 1e-5f) Frame();
		}

		/// <summary>The player leaves (true) or comes back to (false) the app: OnApplicationPause on every live behaviour.</summary>
		public static void Pause(bool paused) { foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationPause", paused); }

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in s_objects.ToList())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToList())
					if (c is MonoBehaviour mb && !mb.m_destroyed && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy) yield return mb;
			}
		}

		static void Frame()
		{
			Time.Advance(frameDelta);
			foreach (MonoBehaviour mb in Live())
				if (!mb.m_engineStarted) CallStart(mb);
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
			{
				Time.BeginFixed();
				CallStarted("FixedUpdate");
				Rigidbody.StepAll();
				FixedStep?.Invoke();
				RunCoroutines(Coroutine.Phase.FixedUpdate);
				Time.EndFixed();
			}
			CallStarted("Update");
			RunInvokes();
			RunCoroutines(Coroutine.Phase.Update);
			CallStarted("LateUpdate");
			RunCoroutines(Coroutine.Phase.EndOfFrame);
			Input.EndFrame();
			FlushDestroys();
			LoadPendingScene();
		}

		/// <summary>Calls an update pass on the live behaviours whose Start has run; one made or enabled since the frame's Start pass waits for the next frame's, as in Unity.</summary>
		static void CallStarted(string name)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.m_engineStarted) Call(mb, name, null);
		}

		static void CallStart(MonoBehaviour mb)
		{
			mb.m_engineStarted = true;
			if (Invoke(mb, "Start", null) is IEnumerator e) StartCoroutine(mb, e, null);
		}

		internal static void QueueDestroy(Object o) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }

		internal static void DestroyLater(Object o, float at) { s_delayedDestroys.Add(new KeyValuePair<float, Object>(at, o)); }

		static void FlushDestroys()
		{
			foreach (var d in s_delayedDestroys.Where(d => d.Key <= Time.time).ToList())
			{
				s_delayedDestroys.Remove(d);
				QueueDestroy(d.Value);
			}
			while (s_destroyQueue.Count > 0)
			{
				Object o = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				o.DestroyNow();
			}
		}

		/// <summary>Brings the life cycle of a game object's tree (or one component) in line with its active and enabled state.</summary>
		internal static void Refresh(GameObject go, Component only = null)
		{
			if (go.m_asset || go.m_destroyed) return;
			var tree = only != null ? new List<Component> { only } : go.GetComponentsInChildren<Component>(true).ToList();
			foreach (Component c in tree)
			{
				if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
				bool active = mb.gameObject.activeInHierarchy;
				if (active && !mb.m_engineAwoken)
				{
					mb.m_engineAwoken = true;
					Call(mb, "Awake", null);
				}
				bool shouldRun = active && mb.enabled && !mb.m_destroyed;
				if (shouldRun && !mb.m_engineOnEnabled)
				{
					mb.m_engineOnEnabled = true;
					Call(mb, "OnEnable", null);
				}
				else if (!shouldRun && mb.m_engineOnEnabled)
				{
					mb.m_engineOnEnabled = false;
					Call(mb, "OnDisable", null);
					if (!active) StopCoroutines(mb, x => true);
				}
			}
		}

		/// <summary>Runs OnDisable and OnDestroy for a component that is being destroyed.</summary>
		internal static void Retire(MonoBehaviour mb)
		{
			if (mb.m_engineOnEnabled)
			{
				mb.m_engineOnEnabled = false;
				Call(mb, "OnDisable", null);
			}
			if (mb.m_engineAwoken) Call(mb, "OnDestroy", null);
			StopCoroutines(mb, c => true);
			CancelInvoke(mb, null);
		}

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			if (s_methods.TryGetValue((type, name, argCount), out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length == argCount ? 0 : 1).FirstOrDefault();
			s_methods[(type, name, argCount)] = found;
			return found;
		}

		/// <summary>Calls a method by name, as Unity's messages do; returns whether the object has it.</summary>
		public static bool Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return false;
			if (InvokeMethod(mb, m, arg) is IEnumerator e) StartCoroutine(mb, e, name);
			return true;
		}

		internal static object Invoke(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return null;
			return InvokeMethod(mb, m, arg);
		}

		static object InvokeMethod(MonoBehaviour mb, MethodInfo m, object arg)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine(owner, routine, methodName);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.m_done = true;
				return c;
			}
			s_coroutines.Add(c);
			c.Advance();
			if (c.m_done) s_coroutines.Remove(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_coroutines.Where(c => c.m_owner == owner && which(c)).ToList())
			{
				c.m_done = true;
				s_coroutines.Remove(c);
			}
		}

		static void RunCoroutines(Coroutine.Phase phase)
		{
			foreach (Coroutine c in s_coroutines.ToList())
			{
				if (c.m_done || c.m_phase != phase || !c.Ready()) continue;
				if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; s_coroutines.Remove(c); continue; }
				c.Advance();
				if (c.m_done) s_coroutines.Remove(c);
			}
		}

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = mb, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			s_invokes.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return s_invokes.Any(i => i.owner == (object)mb && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in s_invokes.Where(i => i.time <= Time.time + 1e-6f).ToList())
			{
				if (!s_invokes.Contains(i)) continue;
				if (!i.owner) { s_invokes.Remove(i); continue; }
				if (i.repeat > 0f) i.time += i.repeat; else s_invokes.Remove(i);
				if (i.owner.isActiveAndEnabled || i.repeat <= 0f) Invoke(i.owner, i.method, null);
			}
		}

		internal static AsyncOperation LoadScene(string name, bool async)
		{
			s_pendingScene = name;
			s_pendingOperation = new AsyncOperation();
			s_pendingArmed = !async;
			return s_pendingOperation;
		}

		internal static bool IsLoading { get { return s_pendingScene != null; } }

		static void LoadPendingScene()
		{
			if (s_pendingScene == null) return;
			if (!s_pendingArmed) { s_pendingArmed = true; return; }
			string name = s_pendingScene;
			AsyncOperation op = s_pendingOperation;
			s_pendingScene = null;
			foreach (GameObject go in s_objects.ToList())
				if (!go.m_destroyed && go.transform.parent == null && !go.m_keepOnLoad && !go.m_asset) go.DestroyNow();
			Application.loadedLevelName = name;
			if (s_scenes.TryGetValue(name, out Action build)) build();
			op.isDone = true;
		}
	}
}

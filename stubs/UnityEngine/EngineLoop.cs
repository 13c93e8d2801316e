// Stand-in for Unity's player loop (Unity's engine is not here). It runs the game's components as
// Unity orders them: Awake and OnEnable when a component is added to an active object (or on first
// activation), Start before its first Update, Update, coroutines, Invoke, LateUpdate, end-of-frame
// coroutines, then the Destroy calls of the frame. Time advances by a fixed step per frame (no real
// waiting). The start (play/) and the tests call Step/Run, Reset and SceneManager.RegisterScene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>Seconds of simulated time per frame.</summary>
		public const float FrameTime = 1f / 30f;

		/// <summary>Errors and exceptions logged since the last Reset.</summary>
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Physics-like work (trigger checks) that runs each frame before Update.</summary>
		internal static event Action BeforeUpdate;

		/// <summary>Stand-ins with state of their own (tweens, sounds...) clear it here.</summary>
		internal static event Action OnReset;

		/// <summary>What the missing scene and prefab files hold (the start sets it): called with a placeholder's name and
		/// its new copy when it is instantiated, before the copy wakes.</summary>
		public static Action<string, GameObject> Wiring;

		internal static int DeferLifecycle;

		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		class InvokeEntry
		{
			public Behaviour Owner;
			public string Method;
			public Action Action;
			public double Due;
			public float Rate;
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			// Every frame advances by exactly FrameTime, so deltaTime never varies, unlike Unity,
			// where it follows the real time a frame took.
			Time.Advance(FrameTime);
			SceneManager.ProcessPendingLoads();

			foreach (Behaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Destroyed || b.m_Started || !b.m_Awoken || !b.isActiveAndEnabled) continue;
				b.m_Started = true;
				Call(b, "Start");
			}

			if (BeforeUpdate != null) BeforeUpdate();

			foreach (Behaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Started && b.isActiveAndEnabled) Call(b, "Update");

			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e) || e.Due > Time.s_Time) continue;
				if (e.Owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (e.Rate > 0f) e.Due += e.Rate; else s_Invokes.Remove(e);
				if (e.Action != null) { e.Action(); continue; }
				MethodInfo m = FindMethod(e.Owner.GetType(), e.Method, 0);
				if (m == null || m.GetParameters().Length != 0) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
				else Invoke(e.Owner, m, null);
			}

			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.Ready) c.Step();

			foreach (Behaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Started && b.isActiveAndEnabled) Call(b, "LateUpdate");

			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.Done && c.WaitsForEndOfFrame) { c.Waiting = null; c.Step(); }
			s_Coroutines.RemoveAll(c => c.Done);

			foreach (KeyValuePair<Object, double> d in s_DestroyQueue.ToArray())
			{
				if (d.Value > Time.s_Time) continue;
				s_DestroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
		}

		/// <summary>Runs frames for the given simulated seconds.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Forgets every scene, object, preference and timer, as a new run of the game.</summary>
		public static void Reset()
		{
			SceneManager.ResetAll();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_DestroyQueue.Clear();
			Errors.Clear();
			DeferLifecycle = 0;
			Time.ResetClock();
			PlayerPrefs.DeleteAll();
			Resources.ClearCache();
			Application.NewRunFolder();
			if (OnReset != null) OnReset();
		}

		/// <summary>A blank placeholder root in the scene being built or the active one (the start builds scenes with it).</summary>
		public static GameObject NewPlaceholder(string name)
		{
			return GameObject.NewPlaceholder(name, null, SceneManager.ActiveSceneData);
		}

		/// <summary>The loaded scenes in lookup order, DontDestroyOnLoad last (the start's `scene` and `tree` commands read them).</summary>
		public static IEnumerable<Scene> LoadedScenes()
		{
			foreach (SceneData s in SceneManager.SearchOrder()) yield return new Scene(s);
		}

		// ---- lifecycle ----

		internal static void ComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			s_Behaviours.Add(b);
			if (DeferLifecycle > 0 || !c.gameObject.activeInHierarchy) return;
			Wake(b);
		}

		internal static void WakeCarried(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.m_Awoken || DeferLifecycle > 0) return;
			b.m_Awoken = true;
			Call(b, "Awake");
		}

		static void Wake(Behaviour b)
		{
			if (b.m_Destroyed) return;
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				Call(b, "Awake");
			}
			if (b.m_Enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
			{
				b.m_OnEnableCalled = true;
				Call(b, "OnEnable");
			}
		}

		/// <summary>Runs Awake/OnEnable, held back while a scene or a clone was being built, for the active objects of a hierarchy.</summary>
		internal static void RunPendingLifecycle(GameObject go)
		{
			if (DeferLifecycle > 0 || go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is Behaviour) Wake((Behaviour)c);
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (!child.m_Destroyed) RunPendingLifecycle(child.gameObject);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (nowActive) { RunPendingLifecycle(go); return; }
			Disable(go);
		}

		static void Disable(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				if (b.m_OnEnableCalled)
				{
					b.m_OnEnableCalled = false;
					Call(b, "OnDisable");
				}
				if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, x => true);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (!child.m_Destroyed && child.gameObject.m_ActiveSelf) Disable(child.gameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.m_Destroyed || !b.m_Awoken || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			if (b.m_Enabled && !b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = true;
				Call(b, "OnEnable");
			}
			else if (!b.m_Enabled && b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = false;
				Call(b, "OnDisable");
			}
		}

		internal static void QueueDestroy(Object o, float t)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, double>(o, Time.s_Time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Disable(go);
				DestroyTree(go);
				Transform t = go.m_Transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
				else if (go.m_Scene != null) go.m_Scene.roots.Remove(go);
				return;
			}
			if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Component c = o as Component;
			if (c != null)
			{
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
				return;
			}
			o.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (!child.m_Destroyed) DestroyTree(child.m_GameObject);
			foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
			go.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				if (b.m_OnEnableCalled)
				{
					b.m_OnEnableCalled = false;
					Call(b, "OnDisable");
				}
				if (b.m_Awoken) Call(b, "OnDestroy");
				s_Behaviours.Remove(b);
				if (b is MonoBehaviour)
				{
					StopCoroutines((MonoBehaviour)b, x => true);
					s_Invokes.RemoveAll(e => e.Owner == b);
				}
			}
			c.m_Destroyed = true;
		}

		internal static IEnumerable<Object> AllLiveObjects(Type type)
		{
			foreach (SceneData s in SceneManager.SearchOrder())
				foreach (GameObject root in s.roots.ToArray())
				{
					if (root.m_Destroyed || !root.activeInHierarchy) continue;
					if (type.IsInstanceOfType(root)) yield return root;
					foreach (Component c in root.GetComponentsInChildren<Component>())
						if (type.IsInstanceOfType(c)) yield return c;
				}
		}

		// ---- messages ----

		/// <summary>The method Unity would call for a message: the most derived declaration of that name, of any visibility.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + "|" + name + "|" + args;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				MethodInfo best = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n > 1) continue;
					if (best == null || n == args) best = m;
				}
				if (best != null) { found = best; break; }
			}
			s_Methods[key] = found;
			return found;
		}

		static void Call(Behaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, 0);
			if (m != null && m.GetParameters().Length == 0) Invoke(b, m, null);
		}

		internal static object Invoke(Behaviour target, MethodInfo m, object arg)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour && !target.m_Destroyed && target.gameObject.activeInHierarchy)
					((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static bool SendMessageTo(GameObject go, string name, object value)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, value == null ? 0 : 1);
				if (m == null) continue;
				any = true;
				Invoke(mb, m, value);
			}
			return any;
		}

		/// <summary>Sends a message with its argument to one component, as the engine's own events do (touches, triggers).</summary>
		internal static bool SendToComponent(Behaviour b, string name, object value)
		{
			if (b == null || b.m_Destroyed) return false;
			MethodInfo m = FindMethod(b.GetType(), name, 1);
			if (m == null) return false;
			Invoke(b, m, value);
			return true;
		}

		// ---- coroutines and invokes ----

		internal static void AddCoroutine(Coroutine c) { s_Coroutines.Add(c); }

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.Owner == (object)owner && which(c)) c.Done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.s_Time + time, Rate = rate });
		}

		/// <summary>An engine event of a component (a clip's end) after the given seconds, unless the component is gone by then.</summary>
		internal static void After(Behaviour owner, float seconds, Action action)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, Due = Time.s_Time + seconds, Action = action });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(e => e.Owner == (object)owner && e.Method == method);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_Invokes.Exists(e => e.Owner == (object)owner && e.Method == method);
		}
	}
}

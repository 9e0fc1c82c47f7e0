// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. The player loop: life cycle, messages, coroutines,
// end-of-frame destroys and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		static readonly List<GameObject> pendingActivation = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static int loading;
		static string pendingLevel;
		internal static int frame;

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); running.Clear(); destroyQueue.Clear();
			pendingActivation.Clear(); scenes.Clear();
			loading = 0; pendingLevel = null; frame = 0;
		}

		// ---- registry ----
		internal static void Register(GameObject go) { objects.Add(go); }
		internal static GameObject GameObjectOf(Object o)
		{
			if (o is GameObject go) return go;
			return o is Component c ? c.gameObject : null;
		}
		/// <summary>Live GameObjects outside the asset roots.</summary>
		internal static GameObject[] Scene()
		{
			var list = new List<GameObject>();
			foreach (GameObject go in objects) if (!go.destroyed && !go.transform.root.gameObject.asset) list.Add(go);
			return list.ToArray();
		}
		/// <summary>Active objects and components of a type, newest object first.</summary>
		internal static IEnumerable<Object> FindAll(Type type)
		{
			GameObject[] scene = Scene();
			Array.Reverse(scene);
			foreach (GameObject go in scene)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
		/// <summary>The node and its descendants, parents first.</summary>
		internal static List<Transform> Subtree(Transform t, bool activeOnly = true)
		{
			var list = new List<Transform>();
			AddSubtree(t, activeOnly, list);
			return list;
		}
		static void AddSubtree(Transform t, bool activeOnly, List<Transform> list)
		{
			if (activeOnly && !t.gameObject.activeInHierarchy) return;
			list.Add(t);
			foreach (Transform c in t.children) AddSubtree(c, activeOnly, list);
		}

		// ---- life cycle ----
		/// <summary>A component was added: a script on an active object wakes at once.</summary>
		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (c.gameObject.activeInHierarchy) { if (loading > 0) pendingActivation.Add(c.gameObject); else Wake(mb); }
			}
		}
		internal static void AddBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }

		/// <summary>The object became active in the hierarchy: Awake (first time) and OnEnable for its
		/// scripts and those of its active descendants. While a scene builder runs this waits until
		/// the builder is done, as a loaded scene's objects all exist before the first Awake.</summary>
		internal static void Activate(GameObject go)
		{
			if (loading > 0) { pendingActivation.Add(go); return; }
			foreach (Transform t in Subtree(go.transform))
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb) Wake(mb);
		}
		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.onEnableCalled = true;
				Call(mb, "OnEnable");
			}
		}
		/// <summary>The object went inactive: OnDisable for its enabled scripts; coroutines stop.</summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Transform t in Subtree(go.transform, false))
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb)
					{
						mb.StopAllCoroutines();
						if (mb.onEnableCalled && !mb.gameObject.activeInHierarchy) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
					}
		}
		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.enabled) { if (mb.gameObject.activeInHierarchy) { if (loading > 0) pendingActivation.Add(mb.gameObject); else Wake(mb); } }
			else if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object obj)
		{
			destroyQueue.Add((obj, Time.timeAsDouble));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<Transform> nodes = Subtree(go.transform, false);
				if (go.activeInHierarchy)
				{
					go.selfActive = false;
					Deactivate(go);
				}
				foreach (Transform t in nodes)
					foreach (Component c in t.gameObject.components.ToArray())
						if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.awoken) Call(mb, "OnDestroy"); }
				if (!(go.transform.parentT is null)) go.transform.parentT.children.RemoveAll(t => ReferenceEquals(t, go.transform));
				foreach (Transform t in nodes)
				{
					GameObject g = t.gameObject;
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
					objects.RemoveAll(o => ReferenceEquals(o, g));
				}
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
				Forget(c);
			}
			else obj.destroyed = true;
		}
		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb) behaviours.RemoveAll(b => ReferenceEquals(b, mb));
		}
		static void RunDestroys()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				var due = destroyQueue.FindAll(d => d.due <= Time.timeAsDouble + 1e-6);
				if (due.Count == 0) return;
				destroyQueue.RemoveAll(d => d.due <= Time.timeAsDouble + 1e-6);
				foreach (var d in due) if (!d.obj.destroyed) DestroyNow(d.obj);
			}
		}

		// ---- levels ----
		/// <summary>As in the engine, the level loads at the end of the frame (the next one, between frames).</summary>
		internal static void LoadLevel(string name)
		{
			pendingLevel = name;
		}
		static void DoLoad(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered (Engine.RegisterScene)."); return; }
			foreach (GameObject go in Scene())
				if (!go.destroyed && go.transform.parentT is null && !go.keepOnLoad && go.hideFlags != HideFlags.HideAndDontSave) DestroyNow(go);
			destroyQueue.RemoveAll(d => d.obj.destroyed);
			Application.loadedLevelName = name;
			loading++;
			try { build(); }
			finally { loading--; }
			var pending = pendingActivation.ToArray();
			pendingActivation.Clear();
			foreach (GameObject go in pending) if (!go.destroyed && go.activeInHierarchy) Activate(go);
		}

		// ---- the frame ----
		internal static void Step()
		{
			frame++;
			Input.BeginFrame();
			// Each frame moves time on by Engine.FrameSeconds, not by the measured wall-clock time
			// between frames as in Unity.
			Time.Advance(Engine.FrameSeconds);
			RunStarts();
			Time.fixedAccumulator += Time.deltaTime;
			// This catch-up loop has no cap, unlike Unity, whose Time.maximumDeltaTime limits how
			// much frame time the fixed steps may cover in one frame.
			while (Time.fixedDeltaTime > 0f && Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				Time.BeginFixed();
				RunAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.EndFixed();
			}
			RunAll("Update");
			Resume();
			RunAll("LateUpdate");
			RunDestroys();
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; DoLoad(level); }
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 16; pass++)
			{
				var todo = behaviours.FindAll(mb => !mb.started && !mb.destroyed && mb.isActiveAndEnabled);
				if (todo.Count == 0) return;
				foreach (MonoBehaviour mb in todo)
				{
					if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, null);
				}
			}
		}
		static void RunAll(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled && FindMethods(mb.GetType(), method) != null) Call(mb, method);
		}

		// ---- messages ----
		/// <summary>Methods named so on the most derived class declaring one (private ones included),
		/// with 0 or 1 parameter; null if none.</summary>
		static MethodInfo[] FindMethods(Type type, string name)
		{
			MethodInfo[] found;
			if (methodCache.TryGetValue((type, name), out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				var list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				if (list.Count > 0) found = list.ToArray();
			}
			methodCache[(type, name)] = found;
			return found;
		}
		/// <summary>Calls the named method on one script; exceptions are logged as the engine does.</summary>
		internal static object Invoke(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo[] methods = FindMethods(mb.GetType(), name);
			if (methods == null) return null;
			MethodInfo pick = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; break; }
				if (ps.Length == 0 && (pick == null || !hasArg)) pick = m;
			}
			if (pick == null) pick = methods[0];
			object[] args = null;
			if (pick.GetParameters().Length == 1)
			{
				Type pt = pick.GetParameters()[0].ParameterType;
				args = new[] { arg != null && pt.IsInstanceOfType(arg) ? arg : pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			try { return pick.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); return null; }
		}
		static object Call(MonoBehaviour mb, string name) { return Invoke(mb, name, null, false); }

		/// <summary>SendMessage on one active object: true if some script had the method.</summary>
		internal static bool Send(GameObject go, string name, object arg)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && FindMethods(mb.GetType(), name) != null)
				{
					any = true;
					Invoke(mb, name, arg, true);
				}
			return any;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(mb, routine, name);
			mb.coroutines.Add(co);
			running.Add(co);
			Advance(co);
			return co;
		}
		/// <summary>Runs the routine until it waits for something or ends.</summary>
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, co.owner); Finish(co); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is Coroutine other && other.done) continue;
				co.waitingFor = y;
				co.yieldFrame = frame;
				if (y is WaitForSeconds w) co.resumeTime = Time.timeAsDouble + w.seconds;
				return;
			}
		}
		static void Finish(Coroutine co)
		{
			co.Stop();
			foreach (Coroutine waiter in running.ToArray())
				if (!waiter.done && waiter.waitingFor == co) Advance(waiter);
		}
		/// <summary>After Update: resumes the routines whose wait is over.</summary>
		static void Resume()
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.Stop(); continue; }
				object w = co.waitingFor;
				bool ready;
				if (w is WaitForSeconds) ready = frame > co.yieldFrame && Time.timeAsDouble + 1e-5 >= co.resumeTime;
				else if (w is Coroutine c) ready = c.done;
				else ready = frame > co.yieldFrame;
				if (ready) Advance(co);
			}
			running.RemoveAll(c => c.done);
		}
	}
}

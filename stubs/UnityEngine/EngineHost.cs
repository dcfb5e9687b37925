// Stand-in for the Unity engine's player loop: the host API that builds scenes and steps frames, and the engine's bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-standin-data");
		/// <summary>
		/// The platform is whatever the host sets, Android unless changed, whereas Unity's
		/// Application.platform reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		/// <summary>
		/// A fixed language set by the host; Unity reads the device's system language.
		/// </summary>
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static Action<string> SceneBuilder;
		// The scenes in the build, as named: a level loaded by another case of a listed name takes the listed one.
		public static List<string> SceneNames = new List<string>();
		public static float FrameStep = 1f / 30;
		public static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		public static List<string> OpenedUrls = new List<string>();
		public static List<string> LogLines = new List<string>();
		public static bool EchoLog = true;
		// Stand-ins doing background IO may count it here (Interlocked) so RunUntil gives the sockets time.
		public static int PendingIO;

		// Runs build with Awake/OnEnable deferred, then awakes every active component created in it, in creation order.
		public static void BuildScene(Action build)
		{
			Engine.deferDepth++;
			try { build(); }
			finally { Engine.EndDefer(); }
		}

		// An asset object outside the scene: never awakened, updated, found or destroyed by loads; Instantiate clones it.
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			Engine.assetDepth++;
			try
			{
				var prefab = new GameObject(name);
				if (build != null) build(prefab);
				return prefab;
			}
			finally { Engine.assetDepth--; }
		}

		public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }

		// One frame: pending Starts, Updates, coroutines, end of frame, destroys, pending level load, time.
		public static void Step()
		{
			Engine.inStep = true;
			try
			{
				MonoBehaviour[] behaviours = Engine.behaviours.ToArray();
				foreach (MonoBehaviour b in behaviours)
					if (!b.destroyed && b.live && !b.started)
					{
						b.started = true;
						IEnumerator routine = Engine.Call(b, "Start") as IEnumerator;
						if (routine != null) b.StartCoroutine(routine);
					}
				foreach (MonoBehaviour b in behaviours)
					if (!b.destroyed && b.live && b.started) Engine.Call(b, "Update");
				Engine.RunRoutines(false);
				Engine.RunRoutines(true);
				foreach (KeyValuePair<Object, double> pair in Engine.delayedDestroys.ToArray())
					if (pair.Value <= Engine.time + 1e-6)
					{
						Engine.delayedDestroys.Remove(pair);
						Engine.destroyQueue.Add(pair.Key);
					}
				while (Engine.destroyQueue.Count > 0)
				{
					Object obj = Engine.destroyQueue[0];
					Engine.destroyQueue.RemoveAt(0);
					Engine.DestroyNow(obj);
				}
				KeysDown.Clear();
				if (Engine.pendingLevel != null)
				{
					string level = Engine.pendingLevel;
					AsyncOperation operation = Engine.pendingLoad;
					Engine.pendingLevel = null;
					Engine.pendingLoad = null;
					Engine.LoadLevel(level, operation);
				}
			}
			finally { Engine.inStep = false; }
			Engine.frameCount++;
			// Time moves by the fixed FrameStep times timeScale each frame, not by real elapsed
			// time as in Unity, so waits and delayed destroys depend only on how many frames are
			// stepped: at the default 1/30 s with timeScale 1, a WaitForSeconds(1) ends after
			// about 30 steps.
			Engine.time += FrameStep * Engine.timeScale;
		}

		// The app goes to (true) or comes back from (false) the background: OnApplicationPause on every active script.
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Engine.behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) Engine.Call(b, "OnApplicationPause", paused);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Step();
		}

		public static bool RunUntil(Func<bool> condition, int maxFrames = 20000)
		{
			for (int i = 0; i < maxFrames && !condition(); i++)
			{
				Step();
				// Unity's frames take real time, but these steps take almost none. A millisecond's
				// sleep while downloads are counted, or while a routine waits on an IEnumerator
				// that is not a compiled script routine, gives the background HTTP tasks time to
				// finish between frames.
				if (PendingIO > 0 || Engine.routines.Exists(Engine.WaitsOnIO)) Thread.Sleep(1);
			}
			return condition();
		}

		// Destroys every scene object (kept ones too) without messages and clears time, loads, routines and recorded state.
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			Engine.objects.Clear();
			Engine.behaviours.Clear();
			Engine.routines.Clear();
			Engine.destroyQueue.Clear();
			Engine.delayedDestroys.Clear();
			Engine.deferred.Clear();
			Engine.deferDepth = Engine.assetDepth = 0;
			Engine.pendingLevel = null;
			Engine.pendingLoad = null;
			Engine.inStep = false;
			Engine.frameCount = 0;
			Engine.time = 0;
			Engine.timeScale = 1;
			Engine.loadedLevelName = "";
			Engine.targetFrameRate = -1;
			// Random restarts from seed 0 on every Reset, so each run sees the same sequence;
			// Unity seeds its generator differently on each launch.
			Random.generator = new System.Random(0);
			Resources.cache.Clear();
			AudioListener.pause = false;
			KeysDown.Clear();
			OpenedUrls.Clear();
			LogLines.Clear();
			PlayerPrefs.Load();
		}
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<KeyValuePair<Object, double>> delayedDestroys = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Component> deferred = new List<Component>();
		internal static int deferDepth, assetDepth, frameCount, targetFrameRate = -1;
		internal static bool inStep;
		internal static double time;
		internal static float timeScale = 1;
		internal static string loadedLevelName = "", pendingLevel;
		internal static AsyncOperation pendingLoad;
		[ThreadStatic] internal static GameObject constructingFor;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		// A component through its parameterless constructor of any visibility, or uninitialized if it has none.
		internal static Component CreateComponent(Type type, GameObject go)
		{
			GameObject previous = constructingFor;
			constructingFor = go;
			Component component;
			try
			{
				ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				component = ctor != null ? (Component)ctor.Invoke(null) : (Component)RuntimeHelpers.GetUninitializedObject(type);
				if (ctor == null && component is Behaviour) ((Behaviour)component).enabledField = true;
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			finally { constructingFor = previous; }
			component.gameObjectField = go;
			go.components.Add(component);
			if (go.isAsset) return component;
			if (component is MonoBehaviour) behaviours.Add((MonoBehaviour)component);
			if (deferDepth > 0)
			{
				if (component is MonoBehaviour) ((MonoBehaviour)component).pendingAwake = true;
				deferred.Add(component);
			}
			else if (go.activeInHierarchy) Activate(component);
			return component;
		}

		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			Component[] list = deferred.ToArray();
			deferred.Clear();
			foreach (Component c in list)
				if (c is MonoBehaviour) ((MonoBehaviour)c).pendingAwake = false;
			foreach (Component c in list)
				if (!c.destroyed && c.gameObject.activeInHierarchy) Activate(c);
		}

		static void Activate(Component c)
		{
			var script = c as MonoBehaviour;
			if (script != null)
			{
				if (script.pendingAwake) return;
				if (!script.awakened)
				{
					script.awakened = true;
					Call(script, "Awake");
				}
			}
			if (c is Behaviour) MakeLive((Behaviour)c);
		}

		internal static void MakeLive(Behaviour b)
		{
			if (b.live || !b.enabledField || b.destroyed || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			var script = b as MonoBehaviour;
			if (script != null && !script.awakened) return;
			b.live = true;
			if (script != null) Call(script, "OnEnable");
		}

		internal static void MakeDead(Behaviour b)
		{
			if (!b.live) return;
			b.live = false;
			if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnDisable");
		}

		// The object's activeInHierarchy changed: Awake/OnEnable or OnDisable through its subtree; deactivation stops coroutines.
		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (go.isAsset) return;
			foreach (GameObject o in Subtree(go))
			{
				if (o.destroyed || (active && !o.activeInHierarchy)) continue;
				foreach (Component c in o.components.ToArray())
				{
					if (active) Activate(c);
					else
					{
						if (c is Behaviour) MakeDead((Behaviour)c);
						if (c is MonoBehaviour) StopRoutines((MonoBehaviour)c);
					}
				}
			}
		}

		static List<GameObject> Subtree(GameObject go)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
			return list;
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in routines)
				if (c.owner == owner) c.done = true;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				go.transform.Attach(null);
				List<GameObject> tree = Subtree(go);
				foreach (GameObject o in tree)
					foreach (Component c in o.components.ToArray())
						if (c is Behaviour) MakeDead((Behaviour)c);
				foreach (GameObject o in tree)
				{
					foreach (Component c in o.components.ToArray()) Forget(c);
					o.destroyed = true;
					objects.Remove(o);
				}
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component)
			{
				var c = (Component)obj;
				if (c is Behaviour) MakeDead((Behaviour)c);
				Forget(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			var script = c as MonoBehaviour;
			if (script != null)
			{
				StopRoutines(script);
				if (script.awakened) Call(script, "OnDestroy");
				behaviours.Remove(script);
			}
			c.destroyed = true;
		}

		internal static void LoadLevel(string name, AsyncOperation operation)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			loadedLevelName = EngineHost.SceneNames.Find(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) ?? name;
			EngineHost.BuildScene(() => { if (EngineHost.SceneBuilder != null) EngineHost.SceneBuilder(name); });
			if (operation != null) operation.isDone = true;
		}

		// A script message or method by name, of any visibility, declared in the class or its bases.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour target, string message, object value = null)
		{
			MethodInfo method = FindMethod(target.GetType(), message);
			return method == null ? null : Invoke(target, method, value);
		}

		// Invokes a script method; an exception is logged with its stack and the loop goes on.
		internal static object Invoke(Component target, MethodInfo method, object value)
		{
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
		}

		internal static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done || (c.waitingFor is WaitForEndOfFrame) != endOfFrame || (!endOfFrame && c.yieldFrame == frameCount)) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				object wait = c.waitingFor;
				if (wait is WaitForSeconds && c.resumeAt > time + 1e-6) continue;
				if (wait is Coroutine && !((Coroutine)wait).done) continue;
				if (wait is AsyncOperation && !((AsyncOperation)wait).isDone) continue;
				Advance(c);
			}
			routines.RemoveAll(c => c.done);
		}

		// Runs the routine to its next yield; a yielded IEnumerator is pushed and runs as a nested routine.
		internal static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					c.done = true;
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; ResumeWaiting(c); }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					c.stack.Push((IEnumerator)current);
					continue;
				}
				c.waitingFor = current;
				c.yieldFrame = inStep ? frameCount : frameCount - 1; // outside the loop: resumes in the next frame
				if (current is WaitForSeconds) c.resumeAt = time + ((WaitForSeconds)current).seconds;
				return;
			}
		}

		// A routine waiting on one that has just ended goes on in the same frame, as in the engine.
		static void ResumeWaiting(Coroutine ended)
		{
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.waitingFor == ended && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy) Advance(c);
		}

		// A routine blocked on an IEnumerator that is not a compiled script routine (an HTTP request, a WWW).
		internal static bool WaitsOnIO(Coroutine c)
		{
			return !c.done && c.stack.Count > 1 && !c.stack.Peek().GetType().IsDefined(typeof(CompilerGeneratedAttribute), false);
		}
	}
}

// Stand-in for Unity's engine (UnityEngine): the player loop the host drives - objects, messages, frames, scene loads.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();   // creation order
		internal static readonly List<GameObject> prefabs = new List<GameObject>();
		internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		internal static int frame, hold, prefabDepth; // hold > 0: Awake/OnEnable wait (scene or prefab being built, copy being made)
		internal static string pendingLoad, activeScene = "";
		static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
		const float Eps = 1e-4f;

		internal sealed class Timer { internal MonoBehaviour owner; internal string method; internal int frame; internal float due; internal bool done; }

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = (scenes.TryGetValue(name, out var s) ? s.index : scenes.Count, build);
		}

		public static void LoadNow(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
			Frame();
		}

		// a template outside the scene: no messages, not found, kept across loads
		public static GameObject Prefab(string name, Action<GameObject> build = null)
		{
			prefabDepth++;
			hold++;
			try
			{
				GameObject root = new GameObject(name);
				build?.Invoke(root);
				return root;
			}
			finally { hold--; prefabDepth--; }
		}

		public static bool QuitRequested { get; private set; }
		internal static void RequestQuit() { QuitRequested = true; }

		public static List<GameObject> SceneObjects() => new List<GameObject>(scene);

		public static void Frame(float dt = 1f / 30f)
		{
			frame++;
			Time.BeginFrame(dt);
			GameObject[] objs = scene.ToArray();
			Each(objs, null);
			Each(objs, "Update");
			for (int i = 0; i < routines.Count; i++)
			{
				Coroutine co = routines[i];
				if (co.owner.destroyed) co.done = true;
				else if (!co.done && co.frame <= frame && Time.time + Eps >= co.until) Step(co);
			}
			routines.RemoveAll(c => c.done);
			for (int i = 0; i < invokes.Count; i++)
			{
				Timer t = invokes[i];
				if (t.owner.destroyed) t.done = true;
				else if (!t.done && t.frame <= frame && Time.time + Eps >= t.due) { t.done = true; Send(t.owner, t.method); }
			}
			invokes.RemoveAll(t => t.done);
			Each(objs, "LateUpdate");
			for (int i = 0; i < destroys.Count; i++)
				if (destroys[i].due <= Time.time + Eps) { Object o = destroys[i].obj; destroys.RemoveAt(i--); Kill(o); }
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				Load(name);
			}
			Input.EndFrame();
		}

		// message null: Start for live components not started yet; else the message to started live ones
		static void Each(GameObject[] objs, string message)
		{
			foreach (GameObject g in objs)
				for (int i = 0; i < g.comps.Count; i++)
					if (g.comps[i] is MonoBehaviour b && b.live)
					{
						if (message != null) { if (b.started) Send(b, message); }
						else if (!b.started) { b.started = true; Send(b, "Start"); }
					}
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (int n = (int)Math.Ceiling(seconds / dt - Eps); n > 0; n--) Frame(dt);
		}

		// tests: every object goes, silently; scene builders stay
		public static void Reset()
		{
			foreach (List<GameObject> list in new[] { scene, prefabs })
			{
				foreach (GameObject g in list)
				{
					g.destroyed = g.dying = true;
					foreach (Component c in g.comps)
					{
						c.destroyed = c.dying = true;
						if (c is MonoBehaviour b) b.live = false;
					}
				}
				list.Clear();
			}
			destroys.Clear();
			routines.Clear();
			invokes.Clear();
			pendingLoad = null;
			activeScene = "";
			hold = prefabDepth = 0;
			QuitRequested = false;
			Time.Reset();
			Input.EndFrame();
			PlayerPrefs.Reset();
		}

		static void Load(string name)
		{
			if (!scenes.TryGetValue(name, out var s))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
				return;
			}
			// the old scene goes as a whole: OnDisable to all its objects, then OnDestroy to all, then they are gone
			KillGo(scene.FindAll(g => !g.destroyed && !g.dying && g.transform.parent is null && !g.kept).ToArray());
			activeScene = name;
			hold++;
			try { s.build?.Invoke(); }
			finally { hold--; }
			if (hold == 0) foreach (GameObject g in scene.ToArray()) SyncGo(g);
			foreach (GameObject g in scene.ToArray())
				if (!g.dying && g.activeInHierarchy)
					for (int i = 0; i < g.comps.Count; i++)
						if (g.comps[i] is MonoBehaviour b && !b.dying) Send(b, "OnLevelWasLoaded", s.index);
		}

		// --- components and messages ---

		internal static Component Attach(GameObject g, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = g;
			g.comps.Add(c);
			return c;
		}

		// Awake the first time its object is active, then OnEnable/OnDisable as it goes live or not
		internal static void Sync(MonoBehaviour b)
		{
			GameObject g = b.gameObject;
			if (hold > 0 || g.prefab || g.dying || b.dying) return;
			if (!b.awoken)
			{
				if (!g.activeInHierarchy) return;
				b.awoken = true;
				Send(b, "Awake");
				if (g.dying || b.dying) return;
			}
			bool active = g.activeInHierarchy, on = active && b.enabled;
			if (on == b.live) return;
			b.live = on;
			Send(b, on ? "OnEnable" : "OnDisable");
			if (!active) Stop(b);
		}

		internal static void SyncGo(GameObject g)
		{
			for (int i = 0; i < g.comps.Count; i++)
				if (g.comps[i] is MonoBehaviour b) Sync(b);
		}

		internal static void SyncTree(GameObject g)
		{
			if (hold > 0) return;
			SyncGo(g);
			foreach (Transform child in g.transform.children.ToArray()) SyncTree(child.gameObject);
		}

		// a deactivated object's coroutines and Invokes end
		static void Stop(MonoBehaviour b)
		{
			foreach (Coroutine co in routines) if (co.owner == b) co.done = true;
			foreach (Timer t in invokes) if (t.owner == b) t.done = true;
		}

		static readonly Dictionary<(Type, string), (MethodInfo method, int args)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();

		// the most derived declaration of that name, public or not, with at most one parameter
		static (MethodInfo method, int args) Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (Type t = type; found.method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = (m, m.GetParameters().Length); break; }
			return methods[(type, name)] = found;
		}

		// exceptions are logged and the frame goes on, as in Unity
		internal static void Send(MonoBehaviour b, string name, object arg = null)
		{
			var (m, args) = Method(b.GetType(), name);
			if (m == null) return;
			try { m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args == 0 ? null : new[] { arg }, null); }
			catch (Exception e) { Debug.LogError(e); }
		}

		// the scripts yield only null (next frame) and WaitForSeconds
		internal static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception ex) { Debug.LogError(ex); co.done = true; return; }
			if (!more) { co.done = true; return; }
			co.frame = frame + 1;
			// Any other yielded value, a nested Coroutine included, only waits one frame here,
			// whereas Unity resumes only after that coroutine has finished.
			co.until = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		// --- destruction: OnDisable then OnDestroy (to those that were awake), then gone ---

		internal static void Kill(Object o)
		{
			if (o is null || o.destroyed || o.dying) return;
			if (o is GameObject g) KillGo(g);
			else if (o is Transform) Debug.LogError("Can't destroy a Transform; destroy its GameObject");
			else if (o is Component c)
			{
				if (c.gameObject.dying) return;
				c.dying = true;
				if (c is MonoBehaviour b)
				{
					if (b.live) { b.live = false; Send(b, "OnDisable"); }
					if (b.awoken) Send(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		static void KillGo(params GameObject[] roots)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots) Tree(root, all);
			foreach (GameObject g in all) g.dying = true;
			foreach (GameObject g in all)
				for (int i = 0; i < g.comps.Count; i++)
					if (g.comps[i] is MonoBehaviour b && b.live && !b.dying) { b.live = false; Send(b, "OnDisable"); }
			foreach (GameObject g in all)
				for (int i = 0; i < g.comps.Count; i++)
					if (g.comps[i] is MonoBehaviour b && b.awoken && !b.dying) { b.dying = true; Send(b, "OnDestroy"); }
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.comps) c.destroyed = c.dying = true;
			}
			foreach (GameObject root in roots) root.transform.Attach(null);
			scene.RemoveAll(g => g.destroyed);
			prefabs.RemoveAll(g => g.destroyed);
		}

		static void Tree(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform child in g.transform.children) Tree(child.gameObject, all);
		}
	}
}

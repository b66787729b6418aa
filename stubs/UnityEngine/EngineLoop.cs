// Stand-in for the Unity engine (UnityEngine): the frame loop, coroutines, Instantiate and Destroy, Resources, Time, scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	// The engine's frame loop, driven by the tests and the example.
	public static class EngineLoop
	{
		internal static List<GameObject> roots = new List<GameObject>();
		static List<Coroutine> routines = new List<Coroutine>();
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		public static void Reset()
		{
			foreach (var g in roots)
				g.root = false;
			roots.Clear();
			Resources.assets.Clear();
			routines.Clear();
			Time.time = 0;
			Time.frameCount = 0;
		}

		// One frame: Start of new behaviours, FixedUpdate, Update, then the coroutines.
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			var all = Live<Behaviour>();
			foreach (var b in all)
				if (!b.started && Ready(b))
				{
					b.started = true;
					b.Call("Start");
				}
			// Unlike Unity, each frame runs FixedUpdate exactly once and never calls LateUpdate.
			// Unity runs FixedUpdate zero or more times per frame, depending on elapsed time.
			foreach (var step in new[] { "FixedUpdate", "Update" })
				foreach (var b in all)
					if (b.started && Ready(b))
						b.Call(step);
			foreach (var c in routines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
					routines.Remove(c);
				else if (c.wait == null || c.wait())
					Step(c);
			}
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		public static bool RunUntil(Func<bool> done, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
			{
				Frame();
				Thread.Sleep(4);
			}
			return done();
		}

		static bool Ready(Behaviour b)
		{
			return !b.destroyed && b.enabled && b.go.activeInHierarchy;
		}

		// The active objects of the scene, depth first.
		internal static List<GameObject> Walk()
		{
			var list = new List<GameObject>();
			foreach (var r in roots.ToArray())
				Walk(r, list);
			return list;
		}

		static void Walk(GameObject g, List<GameObject> list)
		{
			if (!g.active)
				return;
			list.Add(g);
			foreach (var t in g.transform.children)
				Walk(t.go, list);
		}

		internal static List<T> Live<T>()
		{
			var list = new List<T>();
			foreach (var g in Walk())
				foreach (var c in g.components)
					if (c is T t)
						list.Add(t);
			return list;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			Step(c);
			if (!c.done)
				routines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				c.done = !c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				c.done = true;
			}
			if (c.done)
			{
				routines.Remove(c);
				return;
			}
			var y = c.routine.Current;
			c.wait = null;
			if (y is IEnumerator inner)
				y = StartRoutine(c.owner, inner);
			if (y is Coroutine k)
				c.wait = () => k.done;
			else if (y is AsyncOperation a)
				c.wait = () => a.isDone;
			else if (y is WWW w)
				c.wait = () => w.isDone;
		}

		internal static void Change(GameObject g, Action act)
		{
			bool was = g.activeInHierarchy;
			act();
			if (was != g.activeInHierarchy)
				Propagate(g, !was);
		}

		static void Propagate(GameObject g, bool on)
		{
			foreach (var c in g.components.ToArray())
				if (on)
					Wake(c);
				else if (c is Behaviour b && b.awoken && b.enabled)
					b.Call("OnDisable");
			foreach (var t in g.transform.children.ToArray())
				if (t.go.active)
					Propagate(t.go, on);
		}

		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b) || c.destroyed || !c.go.activeInHierarchy)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				b.Call("Awake");
			}
			if (b.enabled && c.go.activeInHierarchy)
				b.Call("OnEnable");
		}

		/// <summary>
		/// Unity defers destruction until the end of the current frame and calls OnDestroy. This
		/// stub destroys at once and never calls OnDestroy.
		/// </summary>
		internal static void Destroy(Object o)
		{
			if (o is null || o.destroyed || o is Transform)
				return;
			if (o is GameObject g)
			{
				Change(g, g.Detach);
				Kill(g);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b && b.awoken && b.enabled && c.go.activeInHierarchy)
					b.Call("OnDisable");
				c.go.components.Remove(c);
			}
			o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.components)
				c.destroyed = true;
			foreach (var t in g.transform.children)
				Kill(t.go);
		}

		// Deep copy of a GameObject tree; references into the tree point to the copies.
		internal static Object Clone(Object o)
		{
			var src = o as GameObject ?? (o as Component)?.go;
			if (src is null)
			{
				var k = o.Copy();
				k.name = o.name + "(Clone)";
				return k;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var made = new List<Component>();
			var copy = CopyTree(src, null, map, made);
			copy.name = src.name + "(Clone)";
			foreach (var c in made)
				c.Cloned(map);
			Change(copy, () => copy.SetRoot(true));
			return (Object)map[o];
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map, List<Component> made)
		{
			var n = new GameObject(g.name, false) { active = g.active };
			map[g] = n;
			map[g.transform] = n.transform;
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localScale = g.transform.localScale;
			if (!(parent is null))
			{
				n.transform.p = parent;
				parent.children.Add(n.transform);
			}
			foreach (var c in g.components)
				if (!(c is Transform))
				{
					var k = (Component)c.Copy();
					k.go = n;
					if (k is Behaviour b)
						b.awoken = b.started = false;
					n.components.Add(k);
					map[c] = k;
					k.Cloning(map);
					made.Add(k);
				}
			foreach (var t in g.transform.children)
				CopyTree(t.go, n.transform, map, made);
			return n;
		}

		internal static void RemapFields(object o, Dictionary<object, object> map)
		{
			for (var t = o.GetType(); t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType)
						f.SetValue(o, Remap(f.GetValue(o), map));
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string)
				return v;
			if (map.TryGetValue(v, out var n))
				return n;
			if (v is Array a && a.Rank == 1)
			{
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++)
					b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			if (v is ICopied)
			{
				var k = memberwiseClone.Invoke(v, null);
				map[v] = k;
				RemapFields(k, map);
				return k;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var k = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l)
					k.Add(Remap(x, map));
				return k;
			}
			return v;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal Func<bool> wait;
	}

	public class AsyncOperation
	{
		readonly int start = Time.frameCount;

		public bool allowSceneActivation = true;

		public bool isDone => allowSceneActivation && Time.frameCount - start >= 2;

		public float progress => isDone ? 1f : Math.Min(0.9f, 0.45f * (Time.frameCount - start));
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static int frameCount;

		/// <summary>
		/// This is a fixed step, so Time.time grows by exactly 0.02 per Frame. In Unity, deltaTime
		/// is the measured duration of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;

		public static float fixedDeltaTime => 0.02f;

		public static float time { get; internal set; }

		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// Registers what Load(path) returns; a GameObject is taken out of the scene (a prefab).
		public static void Add(string path, Object asset)
		{
			if (asset is GameObject g)
				EngineLoop.Change(g, g.Detach);
			assets[path] = asset;
		}

		public static Object Load(string path)
		{
			return assets.TryGetValue(path, out var o) ? o : null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// There are no scenes to load here: the operation just completes after two frames.
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Debug.Log("LoadSceneAsync " + sceneName);
			// No scene is loaded and every current object stays in place. Unity would unload the
			// old scene's objects except those passed to DontDestroyOnLoad.
			return new AsyncOperation();
		}
	}
}

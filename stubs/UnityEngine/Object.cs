// Stand-in for the Unity engine (UnityEngine): objects, GameObject trees, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Plain objects that Instantiate copies along with the tree (FSM variables, actions, states).
	internal interface ICopied
	{
	}

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static Object Instantiate(Object original)
		{
			return EngineLoop.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)EngineLoop.Clone(original);
		}

		public static void Destroy(Object obj)
		{
			EngineLoop.Destroy(obj);
		}

		/// <summary>
		/// Does nothing here. In Unity it keeps the object alive across scene loads, which matters
		/// little in this stub because LoadSceneAsync unloads nothing.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		internal Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		// Like the engine, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, root;

		public Transform transform { get; }

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			SetRoot(inScene);
		}

		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.p is null ? root : transform.p.go.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { go = this };
			components.Add(c);
			if (activeInHierarchy)
				EngineLoop.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			var found = GetComponent<T>();
			foreach (var t in transform.children)
				if (found == null)
					found = t.go.GetComponentInChildren<T>();
			return found;
		}

		public void SetActive(bool value)
		{
			if (active != value)
				EngineLoop.Change(this, () => active = value);
		}

		// "A/B/C": an active object named A (scene roots first), then its children by name.
		public static GameObject Find(string name)
		{
			int i = name.IndexOf('/');
			foreach (var g in EngineLoop.Walk())
				if (g.name == (i < 0 ? name : name.Substring(0, i)))
				{
					var t = i < 0 ? g.transform : g.transform.Find(name.Substring(i + 1));
					if (!(t is null) && t.go.activeInHierarchy)
						return t.go;
				}
			return null;
		}

		internal void SetRoot(bool on)
		{
			if (root != on)
			{
				root = on;
				if (on)
					EngineLoop.roots.Add(this);
				else
					EngineLoop.roots.Remove(this);
			}
		}

		internal void Detach()
		{
			if (transform.p is null)
				SetRoot(false);
			else
				transform.p.children.Remove(transform);
			transform.p = null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;

		public Transform transform => go.transform;

		public override string name { get => go.name; set => go.name = value; }

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		internal virtual void Cloning(Dictionary<object, object> map)
		{
		}

		internal virtual void Cloned(Dictionary<object, object> map)
		{
			EngineLoop.RemapFields(this, map);
		}
	}

	public class Behaviour : Component
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		bool on = true;
		internal bool awoken, started;

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				if (awoken && go.activeInHierarchy)
					Call(value ? "OnEnable" : "OnDisable");
			}
		}

		// Calls Awake, Start, Update, ... found by reflection as the engine does; errors are logged.
		internal void Call(string method)
		{
			if (!methods.TryGetValue((GetType(), method), out var m))
			{
				for (var t = GetType(); m == null && t != typeof(Behaviour); t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(GetType(), method)] = m;
			}
			if (m == null || destroyed)
				return;
			try
			{
				m.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartRoutine(this, routine);
		}
	}

	public class Transform : Component
	{
		internal Transform p;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => p; set => SetParent(value); }

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);

		public Vector3 position
		{
			// World position combines only parent positions and scales. Transforms here have no
			// rotation, which Unity also applies.
			get => p is null ? localPosition : p.position + Vector3.Scale(p.lossyScale, localPosition);
			set => localPosition = p is null ? value : Vector3.Unscale(value - p.position, p.lossyScale);
		}

		public void Translate(Vector3 translation)
		{
			position += translation;
		}

		// Keeps the world position and scale, as the engine does.
		public void SetParent(Transform parent)
		{
			if (ReferenceEquals(parent, p))
				return;
			var pos = position;
			var scale = lossyScale;
			EngineLoop.Change(go, () =>
			{
				go.Detach();
				p = parent;
				if (parent is null)
					go.SetRoot(true);
				else
					parent.children.Add(this);
			});
			position = pos;
			localScale = parent is null ? scale : Vector3.Unscale(scale, parent.lossyScale);
		}

		// Relative path "a/b"; finds inactive children too.
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
				if ((t = t.children.Find(c => c.go.name == part)) is null)
					return null;
			return t;
		}
	}
}

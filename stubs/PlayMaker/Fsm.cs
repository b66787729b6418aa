// Stand-in for the PlayMaker state-machine plug-in (HutongGames.PlayMaker): FSMs of states, actions and event transitions, run by the frame loop.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmEvent
	{
		public FsmEvent(string name)
		{
			Name = name;
		}

		public string Name { get; }

		public static FsmEvent GetFsmEvent(string name)
		{
			// Makes a new event on every call, where PlayMaker returns the one event registered
			// under that name, so events here match only by Name.
			return new FsmEvent(name);
		}
	}

	/// <summary>
	/// Carries only string and int data; PlayMaker's event data also has bool, float, vector,
	/// object and other fields.
	/// </summary>
	public class FsmEventData
	{
		public string StringData;
		public int IntData;
	}

	// Where Fsm.Event(target, event) goes: this FSM, the FSMs on gameObject (null: the owner), or every FSM.
	public class FsmEventTarget : ICopied
	{
		/// <summary>
		/// Holds three of PlayMaker's event targets; PlayMaker also targets a given FSM component,
		/// the host FSM and sub-FSMs.
		/// </summary>
		public enum EventTarget
		{
			Self,
			GameObject,
			BroadcastAll
		}

		public EventTarget target;
		public GameObject gameObject;
		public bool excludeSelf;
	}

	public enum OwnerDefaultOption
	{
		UseOwner,
		SpecifyGameObject
	}

	public class FsmOwnerDefault : ICopied
	{
		public OwnerDefaultOption OwnerOption;
		public FsmGameObject GameObject = new FsmGameObject();
	}

	public abstract class FsmStateAction : ICopied
	{
		internal Fsm fsm;
		internal bool finished;

		public Fsm Fsm => fsm;

		public GameObject Owner => fsm?.GameObject;

		public void Finish()
		{
			finished = true;
		}

		public virtual void Awake()
		{
		}

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnFixedUpdate()
		{
		}
	}

	public class FsmState : ICopied
	{
		internal string name;
		internal FsmStateAction[] actions;
		internal List<string[]> transitions = new List<string[]>();

		public string Name => name;

		public FsmState AddTransition(string eventName, string toState)
		{
			transitions.Add(new[] { eventName, toState });
			return this;
		}
	}

	public class Fsm
	{
		public static FsmEventData EventData = new FsmEventData();
		internal PlayMakerFSM owner;
		internal List<FsmState> states = new List<FsmState>();
		List<string[]> globals = new List<string[]>();
		FsmState active;
		bool awake, busy;
		string pending;

		public bool HandleFixedUpdate;

		public GameObject GameObject => owner?.gameObject;

		public string ActiveStateName => active?.name;

		// The first state added is the start state.
		public FsmState AddState(string name, params FsmStateAction[] actions)
		{
			var s = new FsmState { name = name, actions = actions };
			states.Add(s);
			foreach (var a in actions)
			{
				a.fsm = this;
				Fill(a);
				if (awake)
					a.Awake();
			}
			return s;
		}

		public void AddGlobalTransition(string eventName, string toState)
		{
			globals.Add(new[] { eventName, toState });
		}

		// As the engine's loader does: unset public variables, targets and arrays get empty values.
		static void Fill(FsmStateAction a)
		{
			foreach (var f in a.GetType().GetFields())
			{
				var t = f.FieldType;
				if (f.GetValue(a) == null && (t.IsArray || typeof(NamedVariable).IsAssignableFrom(t) || t == typeof(FsmOwnerDefault) || t == typeof(FsmEventTarget)))
					f.SetValue(a, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
			}
		}

		internal Fsm Copy()
		{
			return (Fsm)MemberwiseClone();
		}

		internal void Init()
		{
			awake = true;
			busy = false;
			active = null;
			foreach (var s in states)
				foreach (var a in s.actions)
				{
					a.fsm = this;
					a.Awake();
				}
		}

		internal void Start()
		{
			if (states.Count > 0)
				Goto(states[0].name);
		}

		internal void Stop()
		{
			active = null;
		}

		internal void Update(bool fixedStep)
		{
			var s = active;
			if (s == null || fixedStep && !HandleFixedUpdate || Array.TrueForAll(s.actions, a => a.finished))
				return;
			Goto(Run(s, false, fixedStep ? (Action<FsmStateAction>)(a => a.OnFixedUpdate()) : a => a.OnUpdate()));
		}

		// Calls the actions in order; an event sent meanwhile ends the loop and names the next state.
		string Run(FsmState s, bool enter, Action<FsmStateAction> call)
		{
			busy = true;
			pending = null;
			try
			{
				foreach (var a in s.actions)
				{
					if (enter)
						a.finished = false;
				}
				foreach (var a in s.actions)
				{
					if (a.finished && !enter)
						continue;
					call(a);
					if (pending != null || active != s)
						break;
				}
			}
			finally
			{
				busy = false;
			}
			if (active != s)
				return null;
			return pending ?? (Array.TrueForAll(s.actions, a => a.finished) ? Find(s, "FINISHED") : null);
		}

		void Goto(string to)
		{
			for (int n = 0; to != null; n++)
			{
				// Stops the FSM after 100 transitions in one step, where PlayMaker's default loop
				// limit is 1000.
				active = n < 100 ? states.Find(x => x.name == to) : null;
				if (active == null)
				{
					Debug.LogError("FSM stopped: " + (n < 100 ? "no state " : "endless transitions at ") + to);
					return;
				}
				to = Run(active, true, a => a.OnEnter());
			}
		}

		string Find(FsmState s, string eventName)
		{
			foreach (var t in s.transitions)
				if (t[0] == eventName)
					return t[1];
			foreach (var t in globals)
				if (t[0] == eventName)
					return t[1];
			return null;
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null)
				Event(fsmEvent.Name);
		}

		// An event with no transition from the active state (nor a global one) is ignored.
		public void Event(string fsmEventName)
		{
			var to = active == null ? null : Find(active, fsmEventName);
			if (to == null)
				return;
			if (!busy)
				Goto(to);
			else if (pending == null)
				pending = to;
		}

		public void Event(FsmEventTarget eventTarget, FsmEvent fsmEvent)
		{
			if (fsmEvent == null)
				return;
			if (eventTarget == null || eventTarget.target == FsmEventTarget.EventTarget.Self)
				Event(fsmEvent);
			else if (eventTarget.target == FsmEventTarget.EventTarget.BroadcastAll)
				BroadcastEvent(fsmEvent.Name, eventTarget.excludeSelf);
			else
				foreach (var c in (eventTarget.gameObject ?? GameObject).components.ToArray())
					if (c is PlayMakerFSM p)
						p.Fsm.Event(fsmEvent);
		}

		public void BroadcastEvent(string fsmEventName, bool excludeSelf = false)
		{
			foreach (var p in EngineLoop.Live<PlayMakerFSM>())
				if (!excludeSelf || p.Fsm != this)
					p.Fsm.Event(fsmEventName);
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			return ownerDefault == null || ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject.Value;
		}
	}
}

// The FSM component: starts at Start, restarts when enabled again, runs its FSM each frame.
public class PlayMakerFSM : MonoBehaviour
{
	Fsm fsm;

	public PlayMakerFSM()
	{
		fsm = new Fsm { owner = this };
	}

	public Fsm Fsm => fsm;

	public static void BroadcastEvent(string fsmEventName)
	{
		foreach (var p in EngineLoop.Live<PlayMakerFSM>())
			p.fsm.Event(fsmEventName);
	}

	void Awake()
	{
		fsm.Init();
	}

	void Start()
	{
		fsm.Start();
	}

	void OnEnable()
	{
		if (started)
			fsm.Start();
	}

	void OnDisable()
	{
		fsm.Stop();
	}

	void Update()
	{
		fsm.Update(false);
	}

	void FixedUpdate()
	{
		fsm.Update(true);
	}

	internal override void Cloning(Dictionary<object, object> map)
	{
		map[fsm] = fsm.Copy();
	}

	internal override void Cloned(Dictionary<object, object> map)
	{
		base.Cloned(map);
		EngineLoop.RemapFields(fsm, map);
	}
}

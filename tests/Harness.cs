using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the engine's part for the tests: a fresh scene, game state and PlayerPrefs for each test,
/// scene objects built by path, actions run in an FSM frame by frame, and the server stand-in.
/// </summary>
public static class Harness
{
	static IDisposable server;

	public static void Reset(bool withServer = false)
	{
		EngineLoop.Reset();
		ActionBase.gameState = new GameState();
		ActionBase.freeSpinDone = 0;
		ActionBase.freeSpinEarned = 0;
		string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", Path.Combine(data, "prefs-" + Guid.NewGuid().ToString("N") + ".txt"));
		if (withServer)
		{
			server?.Dispose();
			int port = FreePort();
			server = GameServer.Start(port);
			Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port);
		}
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>Runs run with the setting (an environment variable) at value, then puts it back.</summary>
	public static T WithSetting<T>(string name, string value, Func<T> run)
	{
		string before = Environment.GetEnvironmentVariable(name);
		Environment.SetEnvironmentVariable(name, value);
		try
		{
			return run();
		}
		finally
		{
			Environment.SetEnvironmentVariable(name, before);
		}
	}

	/// <summary>Runs run with the game's server out of reach.</summary>
	public static T Offline<T>(Func<T> run)
	{
		return WithSetting("GAME_SERVER", "127.0.0.1:" + FreePort(), run);
	}

	/// <summary>Runs run against a server on this machine that gives every request the one answer.</summary>
	public static T Answering<T>(string json, Func<T> run)
	{
		int port = FreePort();
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				HttpListenerContext c = await listener.GetContextAsync();
				c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(json));
				c.Response.Close();
			}
		});
		try
		{
			return WithSetting("GAME_SERVER", "127.0.0.1:" + port, run);
		}
		finally
		{
			listener.Stop();
		}
	}

	/// <summary>Logs player1 in on the server stand-in, as the login action leaves the game state.</summary>
	public static void LogIn()
	{
		ActionBase.gameState.serviceId = "1";
		var login = new SDKWSLogin { accountNameInput = Input("Login/Name", "player1"), passwordInput = Input("Login/Password", "secret"),
			errorLabel = With<UILabel>("Login/Error"), successEvent = new FsmEvent("OK") };
		Assert.Equal("OK", Run(Obj("Login"), login, "OK"));
	}

	/// <summary>The object at path "A/B/C", made with its parents where missing.</summary>
	public static GameObject Obj(string path)
	{
		Transform parent = null;
		foreach (string name in path.Split('/'))
		{
			Transform t = parent == null ? GameObject.Find(name)?.transform : parent.Find(name);
			if (t == null)
			{
				t = new GameObject(name).transform;
				if (parent != null)
					t.SetParent(parent);
			}
			parent = t;
		}
		return parent.gameObject;
	}

	/// <summary>The component T of the object at path, added where missing.</summary>
	public static T Get<T>(string path) where T : Component, new()
	{
		GameObject go = Obj(path);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>The object at path with the component T.</summary>
	public static GameObject With<T>(string path) where T : Component, new()
	{
		return Get<T>(path).gameObject;
	}

	public static GameObject Input(string path, string value)
	{
		Get<UIInput>(path).value = value;
		return Obj(path);
	}

	public static string Text(string path)
	{
		return Get<UILabel>(path).text;
	}

	/// <summary>
	/// Runs the actions as one state of an FSM on owner until it leaves the state: FINISHED goes to
	/// "FINISHED", and each named event to a state of its name. Returns the state it ends in.
	/// </summary>
	public static string Run(GameObject owner, FsmStateAction action, params string[] events)
	{
		return Run(owner, new[] { action }, events);
	}

	public static string Run(GameObject owner, FsmStateAction[] actions, params string[] events)
	{
		Fsm fsm = Fsm(owner, actions, events);
		EngineLoop.RunUntil(() => fsm.ActiveStateName != null && fsm.ActiveStateName != "Run");
		return fsm.ActiveStateName;
	}

	public static Fsm Fsm(GameObject owner, FsmStateAction[] actions, params string[] events)
	{
		Fsm fsm = owner.AddComponent<PlayMakerFSM>().Fsm;
		FsmState run = fsm.AddState("Run", actions).AddTransition("FINISHED", "FINISHED");
		fsm.AddState("FINISHED");
		foreach (string e in events)
		{
			run.AddTransition(e, e);
			fsm.AddState(e);
		}
		return fsm;
	}
}

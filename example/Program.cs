// Does the engine's part: builds a scene's objects, puts the game's actions into FSMs wired as the scenes
// wire them, drives the frames and prints what the screens show. Usage: Example [account password]
using System;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Finds or creates the object at a slash-separated path. It recurses on the part before the
	/// last slash, so every missing ancestor is created first. A path without a slash is looked up
	/// at top level with GameObject.Find. For example, "Lobby/Chip/MoneyAmount Label" resolves
	/// "Lobby", then "Lobby/Chip", then finds or creates the label under that. Asking for the same
	/// path again returns the same object, which lets the setup name a path many times.
	/// </summary>
	static GameObject Obj(string path)
	{
		int i = path.LastIndexOf('/');
		Transform parent = i < 0 ? null : Obj(path.Substring(0, i)).transform, t = parent == null ? GameObject.Find(path)?.transform : parent.Find(path.Substring(i + 1));
		if (t == null)
		{
			t = new GameObject(path.Substring(i + 1)).transform;
			t.SetParent(parent);
		}
		return t.gameObject;
	}

	/// <summary>
	/// Adds T only when the object lacks it, so repeated calls on one path leave a single T.
	/// </summary>
	static GameObject With<T>(string path) where T : Component, new()
	{
		GameObject g = Obj(path);
		if (g.GetComponent<T>() == null)
			g.AddComponent<T>();
		return g;
	}

	/// <summary>
	/// Returns the path unchanged so that the labelled object can be passed straight to Machine.
	/// </summary>
	static string Label(string path)
	{
		With<UILabel>(path);
		With<UILabelIncrement>(path);
		return path;
	}

	// An FSM: the start actions, then "Idle".
	static Fsm Machine(string path, params FsmStateAction[] start)
	{
		// Each call adds a new PlayMakerFSM to the object, so a path should get Machine only once.
		Fsm fsm = Obj(path).AddComponent<PlayMakerFSM>().Fsm;
		// The start actions run once; when they finish, FINISHED moves the FSM to Idle.
		fsm.AddState("Start", start).AddTransition("FINISHED", "Idle");
		fsm.AddState("Idle");
		return fsm;
	}

	// A state that the event eventName enters from any state.
	static FsmState On(Fsm fsm, string eventName, params FsmStateAction[] actions)
	{
		// The global transition and the state share the event's name. FINISHED then returns the
		// FSM to Idle, so the same event can be sent again on a later frame.
		fsm.AddGlobalTransition(eventName, eventName);
		return fsm.AddState(eventName, actions).AddTransition("FINISHED", "Idle");
	}

	static FsmEvent Event(string name) => new FsmEvent(name);

	/// <summary>
	/// Walks the hierarchy depth first. It prints labelled objects with their text and objects
	/// whose name ends in "Button" as shown. The root itself is never printed because its path is
	/// empty.
	/// </summary>
	static void Show(string title, Transform t, string path = "")
	{
		if (title != null)
			Console.WriteLine("== " + title);
		UILabel label = t.GetComponent<UILabel>();
		if (path != "" && (label != null || t.name.EndsWith("Button")))
			Console.WriteLine("  " + path + (label != null ? ": " + label.text : " [shown]"));
		// Only children that are active themselves are visited, so an inactive object hides its
		// whole subtree.
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				Show(null, t.GetChild(i), path + (path == "" ? "" : "/") + t.GetChild(i).name);
	}

	public static void Main(string[] args)
	{
		// The lobby's prefab: header, level and jackpot.
		GameObject account = With<UILabel>("Lobby/Account Label"), login = Obj("Lobby/Login Button"), register = Obj("Lobby/Register Button"),
			chip = Obj("Lobby/Chip"), charge = Obj("Lobby/Charge Button"), trade = Obj("Lobby/Trade Button"), level = Obj("Lobby/Level");
		Label("Lobby/Chip/MoneyAmount Label");
		Fsm lobby = Machine("Lobby", new LobbyInitScreen { accountName = account, login = login, register = register, chip = chip, charge = charge });
		On(lobby, "LOBBY / Update", new LobbyUpdateScreen { accountName = account, login = login, register = register, chip = chip, trade = trade, charge = charge },
			new LobbyUpdateLevel { levelObject = level, levelText = With<UILabel>("Lobby/Level/Label"), levelProgress = With<UISprite>("Lobby/Level/Bar") });
		On(lobby, "LOBBY / Room 0", new LobbyChooseRoom { roomId = 0 });
		Machine(Label("Lobby/Jackpot Label"), new LobbyUpdateJackpotText { roomId = 0 });
		// Trade and Level start inactive, so Show leaves them out until something activates them.
		trade.SetActive(false);
		level.SetActive(false);
		// Registered under "Lobby", one of the names that MainInit is given in screenNames.
		Resources.Add("Lobby", Obj("Lobby"));

		// The room's prefab: chips, free-spin screen, five reels of four slots, the machine.
		On(Machine(Label("InGame/Chips Label")), "CHIPS", new LobbyUpdateChipsText());
		GameObject free = With<UILabel>("InGame/FreeSpin");
		free.GetComponent<UILabel>().text = "Free spins";
		free.SetActive(false);
		// Columns are named 1 to 5 and each has Slot 0 to Slot 3. The y position falls by 175.66
		// per slot: Slot 0 sits at 282.7 and Slot 3 at -244.28. Only slots 1 to 3 get a
		// bg-hilight.
		for (int c = 1; c <= 5; c++)
		{
			for (int k = 0; k < 4; k++)
			{
				string slot = "InGame/Reels/" + c + "/Slot " + k;
				With<UISprite>(slot).transform.localPosition = new Vector3(0, 282.7f - 175.66f * k, 0);
				With<UISprite>(slot + "/icon");
				if (k > 0)
					With<UISprite>(slot + "/bg-hilight");
			}
			// A column leaves its SPIN state for Idle on STOPPED. Main waits for all five columns
			// to be Idle.
			On(Machine("InGame/Reels/" + c), "SPIN", new IngameSpinColumn3Q { stopEvent = Event("STOPPED") }).AddTransition("STOPPED", "Idle");
		}
		// Choose and Stop are given this same FsmInt, so the column that Choose picks is the one
		// Stop reads.
		FsmInt columnId = 0;
		Fsm inGame = Machine("InGame");
		On(inGame, "SPIN", new WSSpin { wsType = WSType.VQS, errorFsm = Obj("InGame"), successEvent = Event("OK"), timeOut = 15f }).AddTransition("OK", "Choose");
		// Choose and Stop alternate until Stop reads column 0 and sends ALL STOPPED, which moves
		// the machine to Reels.
		inGame.AddState("Choose", new IngameChooseColumn { columnId = columnId, finishEvent = Event("CHOSEN") }).AddTransition("CHOSEN", "Stop");
		inGame.AddState("Stop", new IngameStopColumn { columnId = columnId, allStoppedEvent = Event("ALL STOPPED") })
			.AddTransition("FINISHED", "Choose").AddTransition("ALL STOPPED", "Reels");
		// Nothing in the room sends this event. Main sends it itself once the reels are idle.
		inGame.AddState("Reels").AddTransition("REELS / Stopped", "Check");
		inGame.AddState("Check", new IngameCheckSpinResult { spinTarget = new FsmEventTarget { target = FsmEventTarget.EventTarget.BroadcastAll },
			spinEvent = Event("SPIN"), freeSpinScreen = free }).AddTransition("FINISHED", "Idle");
		Resources.Add("InGame", Obj("InGame"));

		// The main scene: the login form and the start-up.
		GameObject name = With<UIInput>("UI Root/Login/Name"), pass = With<UIInput>("UI Root/Login/Password"), error = With<UILabel>("UI Root/Login/Error");
		Machine("UI Root/Login", new SDKLoginInitScreen { accountNameInput = name, passwordInput = pass, errorLabel = error });
		Fsm main = Obj("UI Root").AddComponent<PlayMakerFSM>().Fsm;
		main.AddState("Init", new MainInit { screenNames = new FsmString[] { "Lobby", "InGame", "Loading" } }).AddTransition("FINISHED", "Settings");
		main.AddState("Settings", new SDKWSGetSettings()).AddTransition("FINISHED", "Config");
		main.AddState("Config", new SDKLoadConfig { isError = Event("FINISHED") }).AddTransition("FINISHED", "Login");
		main.AddState("Login", new SDKWSLogin { accountNameInput = name, passwordInput = pass, errorLabel = error, successEvent = Event("OK"), failEvent = Event("FAIL") })
			.AddTransition("OK", "Done").AddTransition("FAIL", "Done");
		main.AddState("Done");
		Obj("UI Root").transform.localScale = Vector3.one * (1 / 360f);

		// Start-up; the account is the saved one, else the arguments' or player1's.
		EngineLoop.Frame();
		UIInput nameInput = name.GetComponent<UIInput>(), passwordInput = pass.GetComponent<UIInput>();
		// Arguments always replace the account. Without arguments, the defaults fill in only an
		// empty name.
		if (args.Length > 1 || nameInput.value == "")
		{
			nameInput.value = args.Length > 1 ? args[0] : "player1";
			passwordInput.value = args.Length > 1 ? args[1] : "secret";
		}
		Console.WriteLine("Account " + nameInput.value + ", server " + (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:8998"));
		// Login sends OK on success and FAIL on failure or an empty field, and both lead to Done.
		// A failed login therefore ends this wait too, and the run goes on offline.
		EngineLoop.RunUntil(() => main.ActiveStateName == "Done");
		GameState state = ActionBase.gameState;
		Console.WriteLine(state.isLoggedIn ? "Logged in; " + state.eachLine?.Count + " resource lines"
			: "Not logged in: " + error.GetComponent<UILabel>().text + "; going on offline");
		if (state.isLoggedIn)
			PlayMakerFSM.BroadcastEvent("LOBBY / Update");
		EngineLoop.Run(60);
		Transform root = Obj("UI Root").transform, reels = root.Find("InGame(Clone)/Reels");
		Show("Lobby", root.Find("Lobby(Clone)"));

		// Room 0 and a few spins to their results.
		PlayMakerFSM.BroadcastEvent("LOBBY / Room 0");
		PlayMakerFSM.BroadcastEvent("CHIPS");
		EngineLoop.Run(60);
		Show("Room " + state.roomId + ", lines " + state.betLinesText, reels.parent);
		// Child order matches creation order, so cols[0] is column 1.
		Fsm[] cols = Enumerable.Range(0, 5).Select(c => reels.GetChild(c).GetComponent<PlayMakerFSM>().Fsm).ToArray();
		Fsm machine = reels.parent.GetComponent<PlayMakerFSM>().Fsm;
		for (int i = 1; i <= 3; i++)
		{
			// Check may itself broadcast SPIN. If that spin has already reached Reels, a second
			// SPIN is not sent.
			if (machine.ActiveStateName != "Reels")
				PlayMakerFSM.BroadcastEvent("SPIN");
			EngineLoop.RunUntil(() => machine.ActiveStateName == "Reels" && cols.All(c => c.ActiveStateName == "Idle"));
			// Sent only to the room's machine, which moves it from Reels to Check.
			machine.Event("REELS / Stopped");
			PlayMakerFSM.BroadcastEvent("CHIPS");
			EngineLoop.Run(60);
			SpinResult result = state.spinResult;
			Show("Spin " + i + ": won " + result.winChips + " on " + result.payLines.Count + " lines, free spins " + state.userInfo.freeSpins
				+ (result.bonusGameInfo == null ? "" : ", bonus " + result.bonusGameInfo.gameId), reels.parent);
			// Prints rows Slot 1 to Slot 3 of every column, left to right.
			for (int r = 1; r <= 3; r++)
				Console.WriteLine("  reels: " + string.Join(" ", cols.Select(c => c.GameObject.transform.Find("Slot " + r + "/icon").GetComponent<UISprite>().spriteName)));
		}
	}
}

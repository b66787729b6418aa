// Does the engine's part: builds a scene's objects, puts the game's actions into FSMs wired as the scenes
// wire them, drives the frames and prints what the screens show. Usage: Example [account password]
using System;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

public static class Program
{
	static GameObject O(string path)
	{
		int i = path.LastIndexOf('/');
		Transform p = i < 0 ? null : O(path.Substring(0, i)).transform, t = p == null ? GameObject.Find(path)?.transform : p.Find(path.Substring(i + 1));
		if (t == null)
		{
			t = new GameObject(path.Substring(i + 1)).transform;
			t.SetParent(p);
		}
		return t.gameObject;
	}

	static GameObject C<T>(string path) where T : Component, new()
	{
		GameObject g = O(path);
		if (g.GetComponent<T>() == null)
			g.AddComponent<T>();
		return g;
	}

	static string L(string path)
	{
		C<UILabel>(path);
		C<UILabelIncrement>(path);
		return path;
	}

	// An FSM: the start actions, then "Idle".
	static Fsm F(string path, params FsmStateAction[] start)
	{
		Fsm fsm = O(path).AddComponent<PlayMakerFSM>().Fsm;
		fsm.AddState("Start", start).AddTransition("FINISHED", "Idle");
		fsm.AddState("Idle");
		return fsm;
	}

	// A state that the event e enters from any state.
	static FsmState On(Fsm fsm, string e, params FsmStateAction[] actions)
	{
		fsm.AddGlobalTransition(e, e);
		return fsm.AddState(e, actions).AddTransition("FINISHED", "Idle");
	}

	static FsmEvent E(string name) => new FsmEvent(name);

	static void Show(string title, Transform t, string path = "")
	{
		if (title != null)
			Console.WriteLine("== " + title);
		UILabel l = t.GetComponent<UILabel>();
		if (path != "" && (l != null || t.name.EndsWith("Button")))
			Console.WriteLine("  " + path + (l != null ? ": " + l.text : " [shown]"));
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				Show(null, t.GetChild(i), path + (path == "" ? "" : "/") + t.GetChild(i).name);
	}

	public static void Main(string[] args)
	{
		// The lobby's prefab: header, level and jackpot.
		GameObject account = C<UILabel>("Lobby/Account Label"), login = O("Lobby/Login Button"), register = O("Lobby/Register Button"),
			chip = O("Lobby/Chip"), charge = O("Lobby/Charge Button"), trade = O("Lobby/Trade Button"), level = O("Lobby/Level");
		L("Lobby/Chip/MoneyAmount Label");
		Fsm lobby = F("Lobby", new LobbyInitScreen { accountName = account, login = login, register = register, chip = chip, charge = charge });
		On(lobby, "LOBBY / Update", new LobbyUpdateScreen { accountName = account, login = login, register = register, chip = chip, trade = trade, charge = charge },
			new LobbyUpdateLevel { levelObject = level, levelText = C<UILabel>("Lobby/Level/Label"), levelProgress = C<UISprite>("Lobby/Level/Bar") });
		On(lobby, "LOBBY / Room 0", new LobbyChooseRoom { roomId = 0 });
		F(L("Lobby/Jackpot Label"), new LobbyUpdateJackpotText { roomId = 0 });
		trade.SetActive(false);
		level.SetActive(false);
		Resources.Add("Lobby", O("Lobby"));

		// The room's prefab: chips, free-spin screen, five reels of four slots, the machine.
		On(F(L("InGame/Chips Label")), "CHIPS", new LobbyUpdateChipsText());
		GameObject free = C<UILabel>("InGame/FreeSpin");
		free.GetComponent<UILabel>().text = "Free spins";
		free.SetActive(false);
		for (int c = 1; c <= 5; c++)
		{
			for (int k = 0; k < 4; k++)
			{
				string slot = "InGame/Reels/" + c + "/Slot " + k;
				C<UISprite>(slot).transform.localPosition = new Vector3(0, 282.7f - 175.66f * k, 0);
				C<UISprite>(slot + "/icon");
				if (k > 0)
					C<UISprite>(slot + "/bg-hilight");
			}
			On(F("InGame/Reels/" + c), "SPIN", new IngameSpinColumn3Q { stopEvent = E("STOPPED") }).AddTransition("STOPPED", "Idle");
		}
		FsmInt columnId = 0;
		Fsm m = F("InGame");
		On(m, "SPIN", new WSSpin { wsType = WSType.VQS, errorFsm = O("InGame"), successEvent = E("OK"), timeOut = 15f }).AddTransition("OK", "Choose");
		m.AddState("Choose", new IngameChooseColumn { columnId = columnId, finishEvent = E("CHOSEN") }).AddTransition("CHOSEN", "Stop");
		m.AddState("Stop", new IngameStopColumn { columnId = columnId, allStoppedEvent = E("ALL STOPPED") })
			.AddTransition("FINISHED", "Choose").AddTransition("ALL STOPPED", "Reels");
		m.AddState("Reels").AddTransition("REELS / Stopped", "Check");
		m.AddState("Check", new IngameCheckSpinResult { spinTarget = new FsmEventTarget { target = FsmEventTarget.EventTarget.BroadcastAll },
			spinEvent = E("SPIN"), freeSpinScreen = free }).AddTransition("FINISHED", "Idle");
		Resources.Add("InGame", O("InGame"));

		// The main scene: the login form and the start-up.
		GameObject name = C<UIInput>("UI Root/Login/Name"), pass = C<UIInput>("UI Root/Login/Password"), error = C<UILabel>("UI Root/Login/Error");
		F("UI Root/Login", new SDKLoginInitScreen { accountNameInput = name, passwordInput = pass, errorLabel = error });
		Fsm main = O("UI Root").AddComponent<PlayMakerFSM>().Fsm;
		main.AddState("Init", new MainInit { screenNames = new FsmString[] { "Lobby", "InGame", "Loading" } }).AddTransition("FINISHED", "Settings");
		main.AddState("Settings", new SDKWSGetSettings()).AddTransition("FINISHED", "Config");
		main.AddState("Config", new SDKLoadConfig { isError = E("FINISHED") }).AddTransition("FINISHED", "Login");
		main.AddState("Login", new SDKWSLogin { accountNameInput = name, passwordInput = pass, errorLabel = error, successEvent = E("OK"), failEvent = E("FAIL") })
			.AddTransition("OK", "Done").AddTransition("FAIL", "Done");
		main.AddState("Done");
		O("UI Root").transform.localScale = Vector3.one * (1 / 360f);

		// Start-up; the account is the saved one, else the arguments' or player1's.
		EngineLoop.Frame();
		UIInput n = name.GetComponent<UIInput>(), p = pass.GetComponent<UIInput>();
		if (args.Length > 1 || n.value == "")
		{
			n.value = args.Length > 1 ? args[0] : "player1";
			p.value = args.Length > 1 ? args[1] : "secret";
		}
		Console.WriteLine("Account " + n.value + ", server " + (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:8998"));
		EngineLoop.RunUntil(() => main.ActiveStateName == "Done");
		GameState gs = ActionBase.gameState;
		Console.WriteLine(gs.isLoggedIn ? "Logged in; " + gs.eachLine?.Count + " resource lines"
			: "Not logged in: " + error.GetComponent<UILabel>().text + "; going on offline");
		if (gs.isLoggedIn)
			PlayMakerFSM.BroadcastEvent("LOBBY / Update");
		EngineLoop.Run(60);
		Transform root = O("UI Root").transform, reels = root.Find("InGame(Clone)/Reels");
		Show("Lobby", root.Find("Lobby(Clone)"));

		// Room 0 and a few spins to their results.
		PlayMakerFSM.BroadcastEvent("LOBBY / Room 0");
		PlayMakerFSM.BroadcastEvent("CHIPS");
		EngineLoop.Run(60);
		Show("Room " + gs.roomId + ", lines " + gs.betLinesText, reels.parent);
		Fsm[] cols = Enumerable.Range(0, 5).Select(c => reels.GetChild(c).GetComponent<PlayMakerFSM>().Fsm).ToArray();
		Fsm machine = reels.parent.GetComponent<PlayMakerFSM>().Fsm;
		for (int i = 1; i <= 3; i++)
		{
			if (machine.ActiveStateName != "Reels")
				PlayMakerFSM.BroadcastEvent("SPIN");
			EngineLoop.RunUntil(() => machine.ActiveStateName == "Reels" && cols.All(c => c.ActiveStateName == "Idle"));
			machine.Event("REELS / Stopped");
			PlayMakerFSM.BroadcastEvent("CHIPS");
			EngineLoop.Run(60);
			SpinResult s = gs.spinResult;
			Show("Spin " + i + ": won " + s.winChips + " on " + s.payLines.Count + " lines, free spins " + gs.userInfo.freeSpins
				+ (s.bonusGameInfo == null ? "" : ", bonus " + s.bonusGameInfo.gameId), reels.parent);
			for (int r = 1; r <= 3; r++)
				Console.WriteLine("  reels: " + string.Join(" ", cols.Select(c => c.GameObject.transform.Find("Slot " + r + "/icon").GetComponent<UISprite>().spriteName)));
		}
	}
}

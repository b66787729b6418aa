/*
 * Plays the bonus rounds through real FSM wiring. The helpers build PlayMakerFSM states around
 * each show action, with transitions named after the action's events, so a round advances by
 * itself as the action fires them. Events names every FsmEvent field's event after the field,
 * which is what lets those transitions be keyed by name. Header adds an FSM that moves to "Money"
 * on updateMoneyEvent, and HeaderState reports it. Each round takes its script from
 * gameState.spinResult.bonusGameInfo; the tests then check times, multiplier, prizes, chips and
 * the "free/chips" pref, running frames so the counting labels settle.
 */
using System.Collections;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class BonusTests
{
	// Each FsmEvent field of the action sends an event named after the field.
	static T Events<T>(T action) where T : FsmStateAction
	{
		// Reflection over the public fields of T: each FsmEvent field gets a new event whose name
		// is the field's name.
		foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(FsmEvent)))
			f.SetValue(action, new FsmEvent(f.Name));
		return action;
	}

	static UILabelIncrement Value(string path)
	{
		// The label must exist before the counter is read from the same object.
		Harness.Get<UILabel>(path);
		return Harness.Get<UILabelIncrement>(path);
	}

	// The lobby header, whose FSM takes the money updates.
	static FsmEventTarget Header()
	{
		GameObject go = Harness.Obj("Header");
		// The FSM is built only once; later calls reuse it and return just a new target.
		if (go.GetComponent<PlayMakerFSM>() == null)
		{
			Fsm fsm = go.AddComponent<PlayMakerFSM>().Fsm;
			fsm.AddState("Idle");
			fsm.AddState("Money");
			fsm.AddGlobalTransition("updateMoneyEvent", "Money");
		}
		return new FsmEventTarget { target = FsmEventTarget.EventTarget.GameObject, gameObject = go };
	}

	static string HeaderState()
	{
		return Harness.Obj("Header").GetComponent<PlayMakerFSM>().Fsm.ActiveStateName;
	}

	// Starts a dig round of room's bet from a free balance of 2.500.000 (items: 1 key, 2 luck with
	// its prize next, 4 gold).
	static void StartDigging(int room, string game, int times, params int[] data)
	{
		Harness.Reset();
		PlayerPrefs.SetInt("free/chips", 2500000);
		ActionBase.gameState.roomId = room;
		ActionBase.gameState.spinResult.bonusGameInfo = new BonusGameInfo(game, times, new ArrayList(data));
		Header();
		Harness.Run(Harness.Obj("Bonus"), new GolddiggingInitScreen { times = Harness.With<UILabel>("Bonus/Times"), multiplier = Harness.With<UILabel>("Bonus/Multiplier") });
		// The init shows the number of digs given and a multiplier of X1.
		Assert.Equal((times.ToString(), "X1"), (Harness.Text("Bonus/Times"), Harness.Text("Bonus/Multiplier")));
	}

	// A hole's FSM as the bonus screen joins it: the show action entered again for each stage, the
	// dig animation between; it is dug at once and waits, or ends in the result.
	static Fsm Hole(string path, FsmStateAction show)
	{
		foreach (string icon in new[] { "key", "luck", "gold" })
			Harness.Obj(path + "/icon/" + icon).SetActive(false);
		Fsm fsm = Harness.Obj(path).AddComponent<PlayMakerFSM>().Fsm;
		// Show re-enters itself on each stage event and goes to Dig on the dig event. FINISHED
		// parks it in Wait, and resultEvent ends it in Result.
		fsm.AddState("Show", show).AddTransition("webserviceEvent", "Show").AddTransition("valueEffectEvent", "Show").AddTransition("backToInitEvent", "Show")
			.AddTransition("digEffectEvent", "Dig").AddTransition("resultEvent", "Result").AddTransition("FINISHED", "Wait");
		fsm.AddState("Dig", new GolddiggingPlayDigAnimation { animationSprite = Harness.With<UISprite>(path + "/Anim") }).AddTransition("FINISHED", "Show");
		fsm.AddState("Wait");
		fsm.AddState("Result", new GolddiggingUpdateResult { resultText = Harness.With<UILabel>("Bonus/Result") });
		fsm.AddGlobalTransition("GOLD DIGGING / Update Luck", "Show");
		// The assertion fails if the FSM never settles in Wait or Result.
		Assert.True(EngineLoop.RunUntil(() => fsm.ActiveStateName == "Wait" || fsm.ActiveStateName == "Result"));
		return fsm;
	}

	static Fsm Dig(string path, GameObject board)
	{
		return Hole(path, Events(new GolddiggingShowHole { valueText = Value(path + "/Value"), luckyBoard = board, updateMoneyTarget = Header() }));
	}

	[Fact]
	public void GoldDiggingRoundDigsKeyLuckAndGoldToItsResult()
	{
		// Room 3 with two digs; the data is the key (1), the luck (2) with its prize 15, and the
		// gold (4).
		StartDigging(3, "GoldDigging", 2, 1, 2, 15, 4);
		GameObject board = Harness.Obj("Bonus/Board");
		GameObject pick = Harness.With<UIButton>("Bonus/Board/Pick");
		Harness.Get<UILabel>("Bonus/Board/Pick/value");
		// The board starts hidden so that digging the luck can be seen to show it.
		board.SetActive(false);

		Assert.Equal("Wait", Dig("Bonus/Key", board).ActiveStateName);
		Assert.True(Harness.Obj("Bonus/Key/icon/key").activeSelf);
		// The key raises the multiplier to X2 without using up a dig: times stays at 2.
		Assert.Equal(("2", "X2"), (Harness.Text("Bonus/Times"), Harness.Text("Bonus/Multiplier")));
		// The dig animation ends on its last frame, dig-23, and is hidden.
		Assert.Equal(("dig-23", false), (Harness.Get<UISprite>("Bonus/Key/Anim").spriteName, Harness.Obj("Bonus/Key/Anim").activeSelf));

		Fsm luck = Dig("Bonus/Luck", board);
		Assert.True(Harness.Obj("Bonus/Luck/icon/luck").activeSelf && board.activeSelf);
		Assert.Equal("1", Harness.Text("Bonus/Times"));
		// Picking the prize disables the button and shows 150K.
		Harness.Run(pick, new FsmStateAction[] { new GolddiggingPickLuck(), new GolddiggingUpdateLuck() });
		Assert.False(pick.GetComponent<UIButton>().isEnabled);
		Assert.Equal("150K", Harness.Text("Bonus/Board/Pick/value"));
		Assert.Equal(new[] { 10, 10, 15, 20 }, GolddiggingActionBase.luckValues);
		Assert.Equal("Wait", luck.ActiveStateName);
		EngineLoop.Run(60);
		// The picked 150K, doubled by the X2 multiplier, counts up to 300K in the luck hole.
		Assert.Equal("300K", Harness.Text("Bonus/Luck/Value"));

		Assert.Equal("Result", Dig("Bonus/Gold", board).ActiveStateName);
		Assert.True(Harness.Obj("Bonus/Gold/icon/gold").activeSelf);
		// The gold ends the round with a result of 380.000, credited on top of the free balance:
		// 2.500.000 + 380.000 = 2.880.000.
		Assert.Equal(("0", "380.000", 2880000L), (Harness.Text("Bonus/Times"), Harness.Text("Bonus/Result"), ActionBase.gameState.userInfo.chipsBonus));
		Assert.Equal("Money", HeaderState());

		UILabelIncrement lucky = Value("Bonus/Lucky");
		// The label is set to 15 with a "K" suffix; the update doubles it to 30K and credits 30000
		// chips.
		lucky.surfix = "K";
		lucky.SetValue(15);
		Harness.Run(Harness.Obj("Bonus"), new GolddiggingUpdateValue { valueText = lucky, updateMoneyTarget = Header(), updateMoneyEvent = new FsmEvent("updateMoneyEvent") });
		EngineLoop.Run(60);
		Assert.Equal(("30K", 30000L), (Harness.Text("Bonus/Lucky"), ActionBase.gameState.userInfo.chips));
	}

	[Fact]
	public void HaiDaoRoundDigsKeyLuckAndGoldToItsResult()
	{
		// A gold before the key: the result is what was credited.
		StartDigging(7, "HaiDao", 3, 4, 1, 2, 15, 4);
		Fsm tree = Hole("Bonus/Tree", Events(new HaiDaoShow { valueText = Value("Bonus/Tree/Value"), updateMoneyTarget = Header() }));
		Assert.Equal("Result", tree.ActiveStateName);
		Assert.Equal(("0", "X2", "4.200"), (Harness.Text("Bonus/Times"), Harness.Text("Bonus/Multiplier"), Harness.Text("Bonus/Result")));
		// The 4.200 result is added to the free balance, 2.500.000 + 4.200 = 2.504.200, and the
		// new balance is also written as a string to the pref.
		Assert.Equal((2504200L, "2504200"), (ActionBase.gameState.userInfo.chipsBonus, PlayerPrefs.GetString("free/chips")));
		EngineLoop.Run(60);
		Assert.Equal("800", Harness.Text("Bonus/Tree/Value"));
		Assert.Equal("Money", HeaderState());
	}

	// A firework's FSM: a tap checks, the rocket flies until "GO", then the show action is entered
	// for each stage and ends idle or in the result.
	static Fsm Firework(int i)
	{
		// Each firework has its own object and a score label in the centre panel.
		string path = "VQS/Phao" + i, center = "VQS/Camera-score/Panel/Label - Value " + i;
		Harness.Get<BoxCollider>(path);
		Harness.Get<Animator>(center);
		Value(center);
		Fsm fsm = Harness.Obj(path).AddComponent<PlayMakerFSM>().Fsm;
		fsm.AddState("Idle").AddTransition("TAP", "Check");
		// Check sends DIG only when a shot is allowed; otherwise it finishes back to Idle.
		fsm.AddState("Check", new BanPhaoHoaCheck { digEvent = new FsmEvent("DIG") }).AddTransition("DIG", "Fly").AddTransition("FINISHED", "Idle");
		fsm.AddState("Fly").AddTransition("GO", "Show");
		// The type follows the index, so Phao1 is type 0.
		fsm.AddState("Show", Events(new BanPhaoHoaShow { Type = (BanPhaoHoaShow.TypePhao)(i - 1), valueText = Value(path + "/Value"), updateMoneyTarget = Header() }))
			.AddTransition("shootEffectEvent", "Show").AddTransition("failEffectEvent", "Show").AddTransition("valueEffectEvent", "Show")
			.AddTransition("doneEvent", "Idle").AddTransition("resultEvent", "Result");
		fsm.AddState("Result", new BanPhaoUpdateResult { resultText = Harness.With<UILabel>("VQS/Result") });
		return fsm;
	}

	[Fact]
	public void FireworksRoundShootsUntilAZeroPrizeAndShowsTheTotal()
	{
		Harness.Reset();
		PlayerPrefs.SetInt("free/chips", 2500000);
		Harness.Run(Harness.Obj("Lobby"), new LobbyChooseRoom { roomId = 0 });
		// The prizes are 3, then 5, then 0 with a multiplier of 2; the zero prize ends the round.
		ActionBase.gameState.spinResult.bonusGameInfo = new BonusGameInfo("Fireworks", 4, new ArrayList { 3, 5, 0 }) { multiplier = 2 };
		Harness.Run(Harness.Obj("VQS"), new BanPhaoHoaInitScreen12());
		Fsm[] fireworks = { Firework(1), Firework(2), Firework(3) };
		EngineLoop.Run(1);

		fireworks[0].Event("TAP");
		Assert.Equal("Fly", fireworks[0].ActiveStateName);
		// The firework's collider is turned off while it flies.
		Assert.False(Harness.Get<BoxCollider>("VQS/Phao1").enabled);
		// No second firework while one flies.
		fireworks[1].Event("TAP");
		Assert.Equal("Idle", fireworks[1].ActiveStateName);
		Assert.True(Harness.Get<BoxCollider>("VQS/Phao2").enabled);
		fireworks[0].Event("GO");
		Assert.Equal(("Idle", "30K"), (fireworks[0].ActiveStateName, Harness.Text("VQS/Phao1/Value")));

		foreach (Fsm f in fireworks.Skip(1))
		{
			f.Event("TAP");
			f.Event("GO");
		}
		Assert.Equal(("Idle", "Result"), (fireworks[1].ActiveStateName, fireworks[2].ActiveStateName));
		EngineLoop.Run(60);
		// The total is the sum of both shots: the centre label's 60K plus the second firework's
		// 100K gives 160.000.
		Assert.Equal(("60K", "100K", "160.000"), (Harness.Text("VQS/Camera-score/Panel/Label - Value 1"), Harness.Text("VQS/Phao2/Value"), Harness.Text("VQS/Result")));
		// The free balance becomes 2.500.000 + 160.000 = 2.660.000, and the pref string is written
		// too.
		Assert.Equal((2660000L, "2660000"), (ActionBase.gameState.userInfo.chipsBonus, PlayerPrefs.GetString("free/chips")));
		Assert.Equal("Money", HeaderState());
		// Room 0 keeps the balance with the round's prizes.
		Harness.Run(Harness.Obj("Lobby"), new LobbyChooseRoom { roomId = -1 });
		Harness.Run(Harness.Obj("Lobby"), new LobbyChooseRoom { roomId = 0 });
		Assert.Equal(2660000L, ActionBase.gameState.userInfo.chips);
	}

	[Fact]
	public void KillBossScreenShowsPrizesAndBossLivesWhichARefillRaises()
	{
		Harness.Reset();
		ActionBase.gameState.roomId = 4;
		ActionBase.gameState.spinResult.bonusGameInfo = new BonusGameInfo("KillBoss", 3, new ArrayList()) { multiplier = 2 };
		UILabelIncrement[] prizes = Enumerable.Range(1, 4).Select(i => Value("Boss/Prize" + i)).ToArray();
		UISprite[] icons = { Harness.Get<UISprite>("Boss/Icon1"), Harness.Get<UISprite>("Boss/Icon2") };
		Harness.Run(Harness.Obj("Boss"), new KillBossInitScreen3Q { times = Harness.With<UILabel>("Boss/Times"), multiplier = Harness.With<UILabel>("Boss/Multiplier"),
			lbPrize1 = prizes[0], lbPrize2 = prizes[1], lbPrize3 = prizes[2], lbPrize4 = prizes[3], spriteIcons = icons });
		EngineLoop.Run(60);
		// These are the prizes for room 4 with a multiplier of 2, read after the counters settle.
		Assert.Equal(new[] { "4.000", "3.000", "2.000", "800" }, prizes.Select(p => p.GetComponent<UILabel>().text));
		Assert.Equal(("10", "X2"), (Harness.Text("Boss/Times"), Harness.Text("Boss/Multiplier")));
		// Each icon shows one of the sprites "1" to "4", whichever was drawn.
		Assert.All(icons, icon => Assert.Contains(icon.spriteName, new[] { "1", "2", "3", "4" }));

		var live = new GameObject("Live");
		// The live prefab is registered under the path the boss HP init loads it from.
		Resources.Add("Boss/Live", live);
		UIGrid grid = Harness.Get<UIGrid>("Boss/Lives");
		// The grid starts disabled; the assertion after the loop shows that the HP actions enable
		// it again.
		grid.enabled = false;
		// The boss starts with 2 lives, and each refill adds one, so the second pass sees 3.
		foreach (int lives in new[] { 2, 3 })
		{
			var hp = new FsmStateAction[] { new KillBossInitBossHP3Q { livePrefab = live }, new KillBossCheckHPBoss3Q { deadEvent = new FsmEvent("DEAD"), liveEvent = new FsmEvent("LIVE") } };
			Assert.Equal("LIVE", Harness.Run(grid.gameObject, hp, "DEAD", "LIVE"));
			Assert.Equal(lives, grid.transform.childCount);
			Harness.Run(Harness.Obj("Boss"), new KillBossRefillHPBoss3Q());
		}
		Assert.True(grid.enabled);
	}
}

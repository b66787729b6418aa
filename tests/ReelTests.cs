/*
 * Follows one free spin through the machine. The test covers the server result, the spinning and
 * stopping of the columns, the free-spin result screen, the win effect, the pay lines shown one at
 * a time, and auto spin when chips run short. Listen builds idle FSMs whose active state records
 * the last broadcast they received. To aims an action's event at such an FSM. The highlight fields
 * on IngameHilightBase and the needStop flags on IngameSpinBase are static, so the test resets
 * them before spinning.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class ReelTests
{
	static FsmEventTarget To(Fsm fsm)
	{
		// The event goes to the GameObject that carries the FSM.
		return new FsmEventTarget { target = FsmEventTarget.EventTarget.GameObject, gameObject = fsm.GameObject };
	}

	// An FSM idle until one of the events (global transitions) moves it to the state of that name.
	static Fsm Listen(string path, string[] events, params FsmStateAction[] actions)
	{
		Fsm fsm = Harness.Obj(path).AddComponent<PlayMakerFSM>().Fsm;
		fsm.AddState("Idle");
		foreach (string e in events)
		{
			// Only the first event's state runs the given actions; the other states just record
			// the event.
			fsm.AddState(e, e == events[0] ? actions : new FsmStateAction[0]);
			fsm.AddGlobalTransition(e, e);
		}
		return fsm;
	}

	static string Cell(int i)
	{
		// Index i maps to column i % 5 + 1 and slot i / 5 + 1, so index 7 is "Reels/3/Slot 2".
		// Slot 0 is the extra slot above the three visible rows.
		return "UI Root/Reels/" + (i % 5 + 1) + "/Slot " + (i / 5 + 1);
	}

	[Fact]
	public void ReelsStopOnTheSpinResultWhichIsThenShownLineByLine()
	{
		Harness.Reset(withServer: true);
		Harness.LogIn();
		GameState s = ActionBase.gameState;
		// One free spin is left, so this spin uses it up and the result screen follows.
		s.userInfo.freeSpins = 1;
		IngameHilightBase.hilightLines = null;
		IngameHilightBase.hilightLine = 0;
		// A free spin: line 1 pays three 4s, line 2 five 5s; the bonus icon 2 lies off both lines.
		int[] reels = { 5, 5, 5, 5, 5, 4, 4, 4, 5, 6, 6, 5, 7, 2, 1 };
		Assert.Equal("OK", SpinTests.Spin(WSType.VQS, 1, "[1,2]", reels));
		GameObject machine = Harness.Obj("Machine");

		// Five columns of four slots under an NGUI-sized root; each column spins until it is stopped.
		var columns = new Fsm[5];
		// The slots start at y 300, 100, -100 and -300. Slot 0 gets no highlight background.
		for (int c = 1; c <= 5; c++)
		{
			for (int k = 0; k < 4; k++)
			{
				string p = "UI Root/Reels/" + c + "/Slot " + k;
				foreach (string part in k > 0 ? new[] { "", "/icon", "/bg-hilight" } : new[] { "", "/icon" })
					Harness.Get<UISprite>(p + part);
				Harness.Obj(p).transform.localPosition = new Vector3(0, 300 - 200 * k, 0);
			}
			columns[c - 1] = Harness.Fsm(Harness.Obj("UI Root/Reels/" + c), new FsmStateAction[] { new IngameSpinColumn3Q { stopEvent = new FsmEvent("STOPPED") } }, "STOPPED");
		}
		Harness.Obj("UI Root").transform.localScale = new Vector3(0.0025f, 0.0025f, 1);
		EngineLoop.Run(3);
		// After three frames Slot 0 has left y 300, which shows that the columns are moving.
		Assert.NotEqual(300f, Harness.Obj("UI Root/Reels/1/Slot 0").transform.localPosition.y);
		var colId = new FsmInt();
		Fsm stops = machine.AddComponent<PlayMakerFSM>().Fsm;
		// Choose and Stop share colId. Choose picks a column, Stop halts it and goes back to
		// Choose, and Stop fires ALL once every column is stopped.
		stops.AddState("Choose", new IngameChooseColumn { columnId = colId, finishEvent = new FsmEvent("NEXT") }).AddTransition("NEXT", "Stop");
		stops.AddState("Stop", new IngameStopColumn { columnId = colId, allStoppedEvent = new FsmEvent("ALL") }).AddTransition("FINISHED", "Choose").AddTransition("ALL", "All");
		stops.AddState("All");
		// Returns false if the columns are not all stopped within 100 frames.
		Assert.True(EngineLoop.RunUntil(() => columns.All(f => f.ActiveStateName == "STOPPED"), 100));
		Assert.Equal("All", stops.ActiveStateName);
		Assert.DoesNotContain(true, IngameSpinBase.needStop);
		for (int i = 0; i < 15; i++)
		{
			// Each visible cell shows the result's icon. Only the bonus icon 2 gets the bonus
			// background. Rows 0, 1 and 2 settle at y 100, -100 and -300.
			Assert.Equal(reels[i].ToString(), Harness.Get<UISprite>(Cell(i) + "/icon").spriteName);
			Assert.Equal(reels[i] == 2 ? "icon-bonus-bg2" : "icon-bg2", Harness.Get<UISprite>(Cell(i) + "/bg-hilight").spriteName);
			Assert.Equal(100 - 200 * (i / 5), Harness.Obj(Cell(i)).transform.localPosition.y);
		}

		// The free spin used up, its result screen opens; closing it lets the machine go on.
		Listen("UI Root", new[] { "MACHINE / Create Sub-Screen" }, new InGameCreateScreen());
		Fsm events = Listen("Events", new[] { "SPIN", "CONTINUE", "DONE" });
		Fsm box = Listen("Box", new[] { "MESSAGEBOX / Show" });
		// The result screen's prefab is registered under the name used to load it, and its clone
		// appears under UI Root.
		Resources.Add("InGame - FreeSpinResult", new GameObject("InGame - FreeSpinResult"));
		// This frame starts the new listeners in Idle before any broadcast reaches them.
		EngineLoop.Frame();
		Harness.Fsm(machine, new FsmStateAction[] { new IngameCheckSpinResult { spinTarget = To(events), spinEvent = new FsmEvent("SPIN"), freeSpinScreen = Harness.Obj("Free") } });
		EngineLoop.Frame();
		Assert.False(s.isSpinning);
		Assert.NotNull(GameObject.Find("UI Root/InGame - FreeSpinResult(Clone)"));
		Harness.Run(machine, new IngameCloseFreespinResult { continueTarget = To(events), continueEvent = new FsmEvent("CONTINUE") });
		// Closing the result screen resets both free-spin counters.
		Assert.Equal(new long[] { 0, 0 }, new[] { ActionBase.freeSpinDone, ActionBase.freeSpinEarned });
		Assert.Equal("CONTINUE", events.ActiveStateName);

		// The win's effect plays until its animation ends.
		var effect = Harness.Obj("Effect");
		effect.SetActive(false);
		var clip = new AudioClip();
		// The effect's FSM runs on an object with an Animation component and ends with EFFECT.
		Assert.Equal("EFFECT", Harness.Run(Harness.With<Animation>("Anim"), new IngamePlayEffect3Q { Effect = effect, winAnimation = "Win", winClip = clip, bigWinAnimation = "BigWin",
			bigWinClip = clip, jackpotAnimation = "Jackpot", jackpotClip = clip, bonusGameClip = clip, freeSpinClip = clip, effectEvent = new FsmEvent("EFFECT"), waitTime = 1f, waitTimeExtend = 1f }, "EFFECT"));
		Assert.True(effect.activeSelf);

		// Pay lines shown one by one: line, cell frames, win text and the slots' highlight.
		for (int i = 1; i <= 15; i++)
		{
			// Every line and win label starts hidden, so each one shown later stands out.
			Harness.Obj("UI Root/Reels/Line " + i).SetActive(false);
			Harness.Get<UILabel>("Wins/" + i).gameObject.SetActive(false);
		}
		Harness.Run(Harness.Obj("UI Root/Reels"), new IngameInitHilight12 { lineMaterial = new Material(), renderTexture = new RenderTexture(), lineColors = new Color[15] });
		// Each cell gets its highlight animation parts and a listener whose "SLOT / Hilight" state
		// runs IngameHilight12.
		var cells = Enumerable.Range(0, 15).Select(i =>
		{
			Harness.Get<UISpriteAnimation>(Cell(i) + "/bg-hilight");
			Harness.Get<IconFrame>(Cell(i) + "/bg-hilight").enabled = false;
			Harness.Get<Animation>(Cell(i));
			Listen(Cell(i), new[] { "SLOT / Hilight", "SLOT / Stop Hilight" }, new IngameHilight12());
			return (FsmGameObject)Harness.Obj(Cell(i));
		}).ToArray();
		Harness.Run(Harness.Obj("UI Root/Reels"), new IngameInitRoom12 { slots = cells });
		EngineLoop.Frame();
		var show = new IngameHilightLine12 { finishEvent = new FsmEvent("DONE"), lineWins = Enumerable.Range(1, 15).Select(i => Harness.Obj("Wins/" + i)).ToArray() };
		// Each run shows the next winning line and finishes. Once no lines are left, a run fires
		// DONE.
		Assert.Equal("FINISHED", Harness.Run(machine, show, "DONE"));
		Assert.Equal("400", Harness.Text("Wins/1"));
		Assert.True(IngameHilightBase.hilightLines[0].active && Harness.Obj("UI Root/Reels/Line 1").activeSelf);
		Assert.True(Harness.Get<Animation>(Cell(5))["SlotHilight12"].enabled);
		Assert.Equal("FINISHED", Harness.Run(machine, show, "DONE"));
		Assert.Equal("1.500", Harness.Text("Wins/2"));
		Assert.False(IngameHilightBase.hilightLines[0].active || Harness.Obj("Wins/1").activeSelf);
		Assert.Equal(new[] { "SLOT / Stop Hilight", "SLOT / Hilight" }, new[] { 5, 0 }.Select(i => Harness.Get<PlayMakerFSM>(Cell(i)).Fsm.ActiveStateName));
		Assert.Equal(1, IngameHilightBase.hilightLines[1].drawCount);
		// Clearing hides the current line and stops the highlight on its cells.
		Harness.Run(machine, new IngameClearHilight());
		Assert.False(IngameHilightBase.hilightLines[1].active || Harness.Obj("UI Root/Reels/Line 2").activeSelf);
		Assert.Equal("SLOT / Stop Hilight", Harness.Get<PlayMakerFSM>(Cell(4)).Fsm.ActiveStateName);
		Assert.Equal("DONE", Harness.Run(machine, show, "DONE"));
		// The line index is back at 0 once every line has been shown.
		Assert.Equal(0, IngameHilightBase.hilightLine);

		// Auto spin starts the next spin; short of chips it can still be stopped, and not started again.
		var auto = Harness.Get<UIButton>("Auto");
		// Turning auto spin on swaps in the stop sprite, disables the button and sends SPIN.
		Harness.Run(auto.gameObject, new IngameAutoSpin { eventTarget = To(events), eventName = new FsmEvent("SPIN") });
		Assert.True(s.isAutoSpin && !auto.isEnabled);
		Assert.Equal(new[] { "btn-stopautospin", "SPIN" }, new[] { auto.normalSprite, events.ActiveStateName });
		// A 150-chip balance is short for the next spin. The check then raises the box and clears
		// isSpinning without sending its spin event.
		s.userInfo.chips = 150;
		s.isSpinning = true;
		Assert.Equal("FINISHED", Harness.Run(machine, new IngameCheckSpinResult12 { spinTarget = To(events), spinEvent = new FsmEvent("DONE") }));
		Assert.Equal(new[] { "MESSAGEBOX / Show", "SPIN" }, new[] { box.ActiveStateName, events.ActiveStateName });
		Assert.False(s.isSpinning);
		// Running auto spin again turns it off and brings back the normal, enabled button.
		Harness.Run(auto.gameObject, new IngameAutoSpin { eventTarget = To(events), eventName = new FsmEvent("DONE") });
		Assert.False(s.isAutoSpin);
		Assert.Equal(("btn-autospin", true), (auto.normalSprite, auto.isEnabled));
		// A fresh listener catches the next box, because the earlier one is already sitting in its
		// show state.
		box = Listen("Box2", new[] { "MESSAGEBOX / Show" });
		EngineLoop.Frame();
		// With too few chips, auto spin stays off and a box is raised instead.
		Harness.Run(auto.gameObject, new IngameAutoSpin { eventTarget = To(events), eventName = new FsmEvent("DONE") });
		Assert.False(s.isAutoSpin);
		Assert.Equal("MESSAGEBOX / Show", box.ActiveStateName);
		Assert.Equal("FINISHED", Harness.Run(machine, new IngameBackToLobby()));
	}
}

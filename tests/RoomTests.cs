/*
 * Drives one room through the whole flow the screens follow. It enters the free room 0 from saved
 * PlayerPrefs, then runs each room init action in the order a room opens: screen, reels, slots,
 * pay-line highlights, bet lines, then chat and shop. It leaves back to the account and re-enters
 * other rooms to rebuild their highlights, then adjusts the layout for a 4:3 screen. Every step
 * reads and changes the shared statics on ActionBase, IngameHilightBase, BetlinesActionBase and
 * GolddiggingActionBase, so the steps must run in this order.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class RoomTests
{
	[Fact]
	public void ChoosingTheFreeRoomLoadsItsStateAndSetsUpTheRoom()
	{
		Harness.Reset();
		(IngameHilightBase.hilightLines, IngameHilightBase.hilightCells, IngameHilightBase.hilightSlotFsms) = (null, null, null);
		// These two statics are set so that the screen init further down is seen resetting them to
		// false and null.
		GolddiggingActionBase.isRunning = true;
		BetlinesActionBase.choosedLines = new bool[15];
		// Room 0 reads its state from these saved keys. The chip count is saved as an int and
		// comes back as the long 50L.
		PlayerPrefs.SetInt("free/chips", 50);
		PlayerPrefs.SetString("free/bet", "[1,3,15]");
		PlayerPrefs.SetInt("free/freeSpins", 2);
		PlayerPrefs.SetInt("free/jackpot", 7000);
		GameState s = ActionBase.gameState;
		(s.userInfo.chips, s.userInfo.freeSpins) = (25000000, 1);
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Lobby"), new LobbyChooseRoom { roomId = 0 }));
		// The saved jackpot goes into roomInfo[0], and the saved bet JSON "[1,3,15]" becomes
		// betLines.
		Assert.Equal(new object[] { 0, 50L, 2, 7000 }, new object[] { s.roomId, s.userInfo.chips, s.userInfo.freeSpins, s.roomInfo[0].jackpot });
		Assert.Equal("1 3 15", string.Join(" ", s.betLines.ToArray()));

		// The room's screen: win label, buttons, free-spin counter.
		GameObject room = Harness.Obj("Room"), free = Harness.Obj("Room/Free"), ddText = Harness.Obj("Room/DD Text");
		// Each control starts in the opposite of the state IngameInitScreen12 must leave it in.
		free.SetActive(false);
		Harness.Get<UIButton>("Room/Charge").isEnabled = false;
		Harness.Get<PlayMakerFSM>("Room/Charge").enabled = false;
		Harness.Get<UILabel>("Room/Win").text = "900";
		Harness.Run(room, new IngameInitScreen12 { freeSpinRemain = free, winChip = Harness.Obj("Room/Win"), chargeButton = Harness.Obj("Room/Charge"),
			doubleDownTextObj = ddText, doubleDown = Harness.Get<UIButton>("Room/DD") });
		Assert.True(free.activeSelf && !ddText.activeSelf && !Harness.Get<UIButton>("Room/DD").isEnabled);
		Assert.True(Harness.Get<UIButton>("Room/Charge").isEnabled && Harness.Get<PlayMakerFSM>("Room/Charge").enabled);
		Assert.Equal("0", Harness.Text("Room/Win"));
		Assert.False(GolddiggingActionBase.isRunning);
		Assert.Null(BetlinesActionBase.choosedLines);

		// Reels: five columns of four slots; cell row*5+reel is slot row+1 of column reel+1.
		GameObject reels = Harness.Obj("Room/Reels");
		// Fetches every slot sprite so that the harness creates it: slot 0 of each reel has no
		// bg-hilight, while slots 1 to 3 do.
		for (int c = 1; c <= 5; c++)
			for (int k = 0; k < 4; k++)
			{
				string p = "Room/Reels/" + c + "/Slot " + k;
				foreach (string part in k > 0 ? new[] { "", "/icon", "/bg-hilight" } : new[] { "", "/icon" })
					Harness.Get<UISprite>(p + part);
			}
		// Cell i maps to reel i%5+1, slot i/5+1. For example, cell 7 is "Reels/3/Slot 2", which
		// the highlight check further down looks for at index 7.
		var cells = Enumerable.Range(0, 15).Select(i => (FsmGameObject)Harness.With<PlayMakerFSM>("Room/Reels/" + (i % 5 + 1) + "/Slot " + (i / 5 + 1))).ToArray();
		var atlases = Enumerable.Range(0, 4).Select(i => (FsmGameObject)Harness.With<UIAtlas>("Room/Atlas" + i)).ToArray();
		var bg = new Texture2D(1, 1);
		// These textures are registered under the names the room inits load; the tdk1 one is kept
		// so its identity can be compared once the TDK init has run.
		Resources.Add("3q0", new Texture2D(1, 1));
		Resources.Add("tdk1", bg);
		Harness.Run(reels, new IngameInitRoom3Q { slots = cells, roomAtlases = atlases, slotsBackground = Harness.With<UITexture>("Room/Bg") });
		Assert.Same(Harness.Get<UIAtlas>("Room/Atlas0"), Harness.Get<UISprite>("Room/Reels/5/Slot 3/bg-hilight").atlas);
		// For room 8 the TDK init puts Atlas1 on every slot sprite and the tdk1 texture on the
		// background, as checked below. The room is then set back to 0 for the later steps.
		s.roomId = 8;
		Harness.Run(reels, new IngameInitRoomTDK { slots = cells, roomAtlases = atlases, slotsBackground = Harness.Obj("Room/Bg") });
		s.roomId = 0;
		Assert.Same(bg, Harness.Get<UITexture>("Room/Bg").mainTexture);
		foreach (string p in new[] { "1/Slot 0", "3/Slot 2/icon", "5/Slot 3/bg-hilight" })
			Assert.Same(Harness.Get<UIAtlas>("Room/Atlas1"), Harness.Get<UISprite>("Room/Reels/" + p).atlas);
		// Cleared so the next assert proves that IngameInitRoom12 fills hilightSlotFsms in cell
		// order.
		IngameHilightBase.hilightSlotFsms = null;
		Harness.Run(reels, new IngameInitRoom12 { slots = cells });
		Assert.Same(Harness.Get<PlayMakerFSM>("Room/Reels/3/Slot 2").Fsm, IngameHilightBase.hilightSlotFsms[7]);

		// A slot's first icon: 1-7 with the bonus frame for 2, 1-12 in the 15-line game.
		GameObject slot = Harness.Obj("Room/Reels/2/Slot 1"), hl = Harness.Obj("Room/Reels/2/Slot 1/bg-hilight"), icon = Harness.Obj("Room/Reels/2/Slot 1/icon");
		// The icon is hidden first, so the assert further down shows that the slot init activates
		// it and hides the highlight frame.
		icon.SetActive(false);
		Harness.Run(slot, new IngameInitSlot3Q());
		string name = icon.GetComponent<UISprite>().spriteName;
		Assert.InRange(int.Parse(name), 1, 7);
		// Only icon "2" gets the bonus frame; every other icon gets the plain one.
		Assert.Equal(name == "2" ? "icon-bonus-bg" : "icon-bg", slot.GetComponent<UISprite>().spriteName);
		Assert.True(icon.activeSelf && !hl.activeSelf);
		Harness.Run(slot, new IngameInitSlot12());
		Assert.InRange(int.Parse(icon.GetComponent<UISprite>().spriteName), 1, 12);

		// Pay line highlights: twenty lines, hidden again on re-entry; fifteen in the 15-line game.
		for (int i = 1; i <= 20; i++)
			Harness.Obj("Room/Reels/Line " + i);
		var rt = new RenderTexture();
		Harness.Run(reels, new IngameInitHilight3Q { lineMaterial = new Material(), renderTexture = rt, lineColors = new Color[20] });
		Assert.Equal(20, IngameHilightBase.hilightLines.Count(l => !l.active));
		Assert.Same(rt, Vectrosity.VectorLine.cameraRenderTexture);
		IngameHilightBase.hilightLines[19].active = true;
		Harness.Run(reels, new IngameInitHilight3Q { lineMaterial = new Material(), renderTexture = rt, lineColors = new Color[20] });
		Assert.False(IngameHilightBase.hilightLines[19].active);
		Assert.Same(Harness.Obj("Room/Reels/Line 20"), IngameHilightBase.hilightCells[19]);

		// Bet lines chosen on the screen, then told to show.
		var betlines = Harness.Obj("Room/Betlines").AddComponent<PlayMakerFSM>().Fsm;
		// A receiver FSM with a global transition; its active state shows whether the init sent
		// the show event.
		betlines.AddState("Idle");
		betlines.AddState("Shown");
		betlines.AddGlobalTransition("BETLINES / Show", "Shown");
		// One frame runs so the new FSM is started before the event reaches it.
		EngineLoop.Frame();
		Harness.Run(room, new BetlinesInitScreen12 { successTarget = new FsmEventTarget { target = FsmEventTarget.EventTarget.GameObject, gameObject = betlines.GameObject },
			successEvent = new FsmEvent("BETLINES / Show") });
		Assert.Equal(new[] { 0, 2, 14 }, Enumerable.Range(0, 15).Where(i => BetlinesActionBase.choosedLines[i]));
		Assert.Equal("Shown", betlines.ActiveStateName);

		// Under 100 chips the chat is closed; the shop items are hidden.
		Harness.Get<UILabel>("Room/Chat/Chat Text");
		// Room 0 holds 50 chips, below the 100 needed, so the input and the send button are
		// disabled and the label shows the notice.
		Harness.Run(room, new IngameChatInit { chatInput = Harness.Input("Room/Chat", ""), sendButton = Harness.With<UIButton>("Room/Send") });
		Assert.False(Harness.Get<UIInput>("Room/Chat").enabled || Harness.Get<UIButton>("Room/Send").isEnabled);
		Assert.Equal("Bạn không có đủ sao", Harness.Text("Room/Chat/Chat Text"));
		Harness.Run(room, new HideIAPAndroid { itemToHide = new FsmGameObject[] { Harness.Obj("Room/Shop"), Harness.Obj("Room/Buy") } });
		Assert.False(Harness.Obj("Room/Shop").activeSelf || Harness.Obj("Room/Buy").activeSelf);

		// Leaving room 0 gives back the account's chips and free spins.
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Lobby"), new LobbyChooseRoom { roomId = -1 }));
		Assert.Equal((-1, 25000000L, 1), (s.roomId, s.userInfo.chips, s.userInfo.freeSpins));

		// Each room builds its own highlights: fifteen lines in room 11, then twenty in room 1.
		Harness.Run(Harness.Obj("Lobby"), new LobbyChooseRoom { roomId = 11 });
		Harness.Run(reels, new IngameInitHilight12 { lineMaterial = new Material(), renderTexture = rt, lineColors = new Color[15] });
		// The 15-line game numbers its highlight lines by depth, from 1 to 15.
		Assert.Equal(Enumerable.Range(1, 15), IngameHilightBase.hilightLines.Select(l => l.depth));
		Harness.Run(Harness.Obj("Lobby"), new LobbyChooseRoom { roomId = 1 });
		Harness.Run(reels, new IngameInitHilight3Q { lineMaterial = new Material(), renderTexture = rt, lineColors = new Color[20] });
		Assert.Equal((20, 20), (IngameHilightBase.hilightLines.Count, IngameHilightBase.hilightCells.Length));

		// A 4:3 screen scales the panel up and moves the fireworks.
		(Screen.width, Screen.height) = (1024, 768);
		try
		{
			// The panel component reads the screen size when the harness creates it, and scales to
			// 1.5.
			Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Harness.Get<AutoAdjustCanDown>("Panel").transform.localScale);
			Transform[] f = Enumerable.Range(1, 5).Select(i => Harness.Obj("Fireworks/F" + i).transform).ToArray();
			GameObject go = Harness.Obj("Fireworks");
			// The object is inactive while the fields are set, so activating it runs the
			// component's startup with all five fireworks already assigned.
			go.SetActive(false);
			var adjust = go.AddComponent<AutoAdjustFirework>();
			(adjust.firework1, adjust.firework2, adjust.firework3, adjust.firework4, adjust.firework5) = (f[0], f[1], f[2], f[3], f[4]);
			go.SetActive(true);
			Assert.Equal(new Vector3(-339f, -42f, 0), f[0].position);
			Assert.Equal(new Vector3(-138f, -42f, 0), f[4].position);
		}
		finally
		{
			(Screen.width, Screen.height) = (1280, 720);
		}
	}
}

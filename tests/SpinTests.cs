/*
 * Runs WSSpin through a one-action FSM against the test server (or on the device for room 0) and
 * checks what it writes into the shared GameState. Spin sets the room, ids and bet lines and can
 * fix the reels the server returns. The online test checks pay, stake and pot growth for each
 * service; the free-room test checks stake, pot and the saved PlayerPrefs on the device; the last
 * test covers a jackpot, a bonus with free spins, a losing free spin and an expired session.
 */
using System;
using System.Collections;
using System.Linq;
using HutongGames.PlayMaker;
using Procurios.Public;
using UnityEngine;
using Xunit;

public class SpinTests
{
	// Also used by ReelTests.
	internal static string Spin(WSType type, int room, string lines, int[] reels = null)
	{
		GameState s = ActionBase.gameState;
		(s.roomId, s.cpId, s.deviceUid, s.imei) = (room, "cp-1", "device-1", "imei-1");
		s.betLinesText = lines;
		// JsonDecode of "[1,2]" gives the ArrayList form that betLines holds.
		s.betLines = (ArrayList)JSON.JsonDecode(lines);
		// With reels set, the server answers with these 15 cells in row-major order; with null it
		// picks them itself.
		GameServer.NextReels = reels;
		Fsm fsm = Harness.Fsm(Harness.Obj("Machine"), new FsmStateAction[] { new WSSpin { wsType = type, errorFsm = Harness.With<PlayMakerFSM>("Error"), successEvent = new FsmEvent("OK") } }, "OK");
		// Steps frames until the FSM leaves "Run": "OK" on success, "FINISHED" when the action
		// takes the error path.
		EngineLoop.RunUntil(() => fsm.ActiveStateName is string n && n != "Run");
		return fsm.ActiveStateName;
	}

	static int[] Reels(string rows)
	{
		// "5 5 1" becomes {5, 5, 1}: a space-separated list with no empty parts allowed.
		return rows.Split(' ').Select(int.Parse).ToArray();
	}

	[Fact]
	public void OnlineSpinOfEachServiceTakesTheServersAnswer()
	{
		Harness.Reset(withServer: true);
		Harness.LogIn();
		GameState s = ActionBase.gameState;
		long chips = s.userInfo.chips;
		// One room for each service.
		foreach (var (type, room) in new[] { (WSType.VQS, 1), (WSType.TQ, 4), (WSType.TDK, 7), (WSType.THAPNHI, 11) })
		{
			int bet = s.roomInfo[room].bet;
			Assert.Equal("OK", Spin(type, room, "[1,2]", Enumerable.Repeat(4, 15).ToArray()));
			SpinResult r = s.spinResult;
			// Lines 1 and 2 each match five 4s: bet x 4 x 3 apiece, less the stake of two lines.
			Assert.Equal(chips += 22 * bet, s.userInfo.chips);
			// Both fields hold the gross 24 x bet, not the net gain.
			Assert.Equal(new[] { 24L * bet, 24L * bet }, new[] { r.winChips, s.lastWinChip });
			Assert.Equal(new[] { 1, 2 }, r.payLines.Select(l => l.line));
			Assert.Equal("0 1 2 3 4", string.Join(" ", r.payLines[1].matched.ToArray()));
			Assert.Equal(room == 11 ? 15 : 20, r.payHilines.Length);
			Assert.Equal(GameState.FormatLong(12 * bet), r.payHilines[1]);
			Assert.Equal(9, r.pays[1]);
			Assert.Equal("4", ((ArrayList)r.slots[4])[2].ToString());
			Assert.True(s.doubledownId > 0 && s.isSpinning && !r.isWinJackpot);
			// The pot grows by 1% of the two-line stake.
			Assert.Equal(10000000 + 2 * bet / 100, s.roomInfo[room].jackpot);
		}
		// Pots 302 and 303 of the 15-line game go to the two rooms past it.
		Assert.Equal(new[] { 10000020, 10000000, 10000000 }, s.roomInfo.Skip(11).Select(r => r.jackpot));
	}

	[Fact]
	public void FreeRoomSpinsOnTheDeviceAndKeepsItsState()
	{
		Harness.Reset();
		GameState s = ActionBase.gameState;
		s.userInfo.chips = 10000000;
		s.roomInfo[0].jackpot = 1000;
		string lines = "[1,2,3,4,5,6,7,8,9,10,11,12,13,14,15]";
		// n counts the spins to compare with the saved "free/spins".
		int bet = s.roomInfo[0].bet, n = 0;
		foreach (WSType type in Enum.GetValues<WSType>())
		{
			long chips = s.userInfo.chips;
			int jackpot = s.roomInfo[0].jackpot;
			// The last spin is a free one: no stake, counted for the free-spin result.
			s.userInfo.freeSpins = type == WSType.TDK ? 1 : 0;
			Assert.Equal("OK", Spin(type, 0, lines));
			SpinResult r = s.spinResult;
			Assert.Null(r.payHilines);
			// A TDK spin uses the free spin, so no stake is taken; every other type stakes all 15
			// lines.
			Assert.Equal(chips - (type == WSType.TDK ? 0 : 15 * bet) + r.winChips, s.userInfo.chips);
			Assert.Equal(r.freeSpins, s.userInfo.freeSpins);
			// A jackpot resets the pot to 50000000. Then every line that did not pay adds bet/100
			// to it.
			Assert.Equal((r.isWinJackpot ? 50000000 : jackpot) + (15 - r.payLines.Count) * bet / 100, s.roomInfo[0].jackpot);
			Assert.Equal(r.winChips, s.lastWinChip);
			// After every spin, each value in the state is written back to its saved key.
			Assert.Equal(new object[] { s.userInfo.chips.ToString(), s.userInfo.freeSpins, s.roomInfo[0].jackpot, ++n, lines },
				new object[] { PlayerPrefs.GetString("free/chips"), PlayerPrefs.GetInt("free/freeSpins"), PlayerPrefs.GetInt("free/jackpot"), PlayerPrefs.GetInt("free/spins"), PlayerPrefs.GetString("free/bet") });
		}
		Assert.Equal(1, ActionBase.freeSpinDone);
		Assert.Equal(s.spinResult.winChips, ActionBase.freeSpinEarned);
		// The last event recorded by DeltaDNAManager describes the spin.
		Assert.StartsWith("playerSpin: 0, 10000, 15,", DeltaDNAManager.lastEvent);
	}

	[Fact]
	public void SpinAnswersWithJackpotBonusNoPayLinesOrAnError()
	{
		Harness.Reset(withServer: true);
		Harness.LogIn();
		GameState s = ActionBase.gameState;
		// A message box FSM whose state shows whether the error path sent its show event.
		Fsm box = Harness.Obj("Box").AddComponent<PlayMakerFSM>().Fsm;
		box.AddState("Idle");
		box.AddState("Shown");
		box.AddGlobalTransition("MESSAGEBOX / Show", "Shown");
		EngineLoop.Frame();

		// Five 1s on line 1 of the 15-line game win pot 301 (its 10,000,000 plus 1% of the stake).
		Assert.Equal("OK", Spin(WSType.THAPNHI, 11, "[1]", Reels("5 5 5 5 5 1 1 1 1 1 5 5 5 5 5")));
		Assert.True(s.spinResult.isWinJackpot);
		Assert.Equal(0, s.spinResult.idJackpot);
		Assert.Equal(10000010, s.spinResult.winChips);
		Assert.Equal("Hũ sao", s.spinResult.payHilines[0]);
		Assert.Equal(PRIZE_MAP.GetPrizeIndexTNS(1, 5), s.spinResult.pays[0]);
		// After the win, the pot is back to its base of 10000000.
		Assert.Equal(10000000, s.roomInfo[11].jackpot);

		// Three 2s on line 1 start the bonus game; five 3s on line 2 give five free spins.
		Assert.Equal("OK", Spin(WSType.VQS, 1, "[1,2]", Reels("3 3 3 3 3 2 2 2 7 6 6 5 6 5 6")));
		Assert.Equal(new[] { "Đào Vàng", "Quay miễn phí" }, s.spinResult.payHilines.Take(2));
		Assert.Equal(5, s.userInfo.freeSpins);
		BonusGameInfo bonus = s.spinResult.bonusGameInfo;
		Assert.Equal("GoldDigging", bonus.gameId);
		Assert.InRange(bonus.times, 3, 5);
		Assert.NotEmpty(bonus.data);

		// A losing free spin: the answer has no payLines and no bonus game.
		Assert.Equal("OK", Spin(WSType.THAPNHI, 11, "[1]", Reels("5 6 5 6 5 6 5 6 5 6 5 6 5 6 5")));
		Assert.Null(s.spinResult.payLines);
		Assert.Null(s.spinResult.bonusGameInfo);
		Assert.False(s.spinResult.isWinJackpot);
		Assert.All(s.spinResult.pays, p => Assert.Equal(-1, p));
		Assert.Equal(4, s.userInfo.freeSpins);
		Assert.Equal(1, ActionBase.freeSpinDone);

		// An expired session logs the player out and says so.
		PlayerPrefs.SetInt("settings/autoLogin", 1);
		s.userInfo.token = "expired";
		// The server rejects the token, and the FSM ends in FINISHED, not OK.
		Assert.Equal("FINISHED", Spin(WSType.VQS, 1, "[1]"));
		Assert.False(s.isLoggedIn);
		Assert.Equal(0, PlayerPrefs.GetInt("settings/autoLogin"));
		Assert.Equal("Shown", box.ActiveStateName);
	}
}

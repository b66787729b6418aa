using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class DoubleDownTests
{
	static string Play(string choice, out WSDoubleDownPlayTDK dd)
	{
		// Each event's name matches a state that Harness.Run adds, so the returned string names
		// the outcome directly.
		dd = new WSDoubleDownPlayTDK { Choice = choice, winEvent = new FsmEvent("WIN"), loseEvent = new FsmEvent("LOSE"), failEvent = new FsmEvent("FAIL") };
		return Harness.Run(Harness.Obj("DoubleDown"), dd, "WIN", "LOSE", "FAIL");
	}

	// A spin in TDK room 7 (bet 100) on line 1 that pays 500: three 5s on the middle row.
	static void SpinOnline()
	{
		GameState s = ActionBase.gameState;
		(s.roomId, s.cpId, s.deviceUid, s.imei) = (7, "cp-1", "device-1", "imei-1");
		// The fifteen entries are read row by row, five to a row, so entries 5 to 9 form the
		// middle row.
		GameServer.NextReels = new[] { 4, 4, 4, 4, 4, 5, 5, 5, 6, 7, 4, 4, 4, 4, 4 };
		Assert.Equal("OK", Harness.Run(Harness.Obj("Slot"), new WSSpin { wsType = WSType.TDK, successEvent = new FsmEvent("OK") }, "OK"));
		// This spin's pay becomes the stake that the next online double down plays for.
		Assert.Equal(500, s.lastWinChip);
	}

	/// <summary>
	/// Room 0 selects on-device play. With a 50000 balance and a stake of 1000, a win leaves 51000
	/// chips and a loss leaves 49000.
	/// </summary>
	static void OnDevice(long stake)
	{
		ActionBase.gameState.roomId = 0;
		ActionBase.gameState.userInfo.chips = 50000;
		ActionBase.gameState.lastWinChip = stake;
	}

	[Fact]
	public void DoubleDownPlaysOnDeviceAndAfterAnOnlineSpinAndShowsTheResult()
	{
		Harness.Reset(withServer: true);
		GameState s = ActionBase.gameState;
		OnDevice(1000);
		bool won = Play("Pig", out var dd) == "WIN";
		Assert.Equal(won ? 51000 : 49000, s.userInfo.chips);
		Assert.Equal(s.userInfo.chips.ToString(), PlayerPrefs.GetString("free/chips"));
		// The round count is held in three places, the action's Round, the game state and the
		// saved "RoundDD", and all three must agree.
		Assert.Equal((1, 1, 1), (dd.Round.Value, s.roundDoubleDown, PlayerPrefs.GetInt("RoundDD")));
		Assert.StartsWith("playerBetDoubleDown: 0, 1", DeltaDNAManager.lastEvent);

		Harness.LogIn();
		SpinOnline();
		// Online play needs the id that the server handed back with the spin.
		Assert.NotEqual(0, s.doubledownId);
		long chips = s.userInfo.chips;
		won = Play("Lobster", out dd) == "WIN";
		// The online stake is the spin's 500, so the balance moves by 500 either way, and a win
		// pays 1000.
		Assert.Equal(chips + (won ? 500 : -500), s.userInfo.chips);
		Assert.Equal((won ? "1000" : "0", 1), (dd.WinChip.Value, s.roundDoubleDown));
		// A win past the int range is a win like any other.
		Assert.Equal("WIN", Harness.Answering("{\"status\":{\"code\":0},\"chips\":9000000000,\"win\":3000000000,\"round\":2}", () => Play("Pig", out dd)));
		// Both values arrive in long fields unchanged, even though each is above int.MaxValue.
		Assert.Equal((3000000000, 9000000000), (s.lastWinChip, s.userInfo.chips));

		var hls = new[] { Harness.Obj("DoubleDown/Hl0"), Harness.Obj("DoubleDown/Hl1") };
		hls[1].SetActive(false);
		// With positionHl 1, the action turns on the second of the two highlight objects.
		Harness.Run(Harness.Obj("DoubleDown"), new DoubleDownShowResultHl12 { positionHl = 1, spriteHls = hls });
		Assert.True(hls[1].activeSelf);
	}

	[Fact]
	public void DoubleDownWinDoublesTheStakeAndLossLosesItOnDeviceAndServer()
	{
		Harness.Reset(withServer: true);
		GameState s = ActionBase.gameState;
		var seen = new HashSet<string>();
		// The loop stops as soon as both WIN and LOSE have been seen, or after 40 plays. The
		// assertion after the loop fails if only one outcome ever came up.
		for (int i = 0; i < 40 && seen.Count < 2; i++)
		{
			OnDevice(1000);
			string ended = Play("Pig", out var dd);
			seen.Add(ended);
			bool won = ended == "WIN";
			Assert.Equal((won ? "2000" : "0", won ? 2000 : 0, won ? 51000 : 49000), (dd.WinChip.Value, s.lastWinChip, s.userInfo.chips));
			// The wheel lands on the pig for a win on the pig.
			Assert.Equal(won, dd.ZRotation.Value < 150);
		}
		Assert.Equal(2, seen.Count);

		// A balance past the int range is saved whole, and room 0 reads it back so.
		string last = null;
		for (int i = 0; i < 40 && last != "WIN"; i++)
		{
			OnDevice(1000);
			// This is set after OnDevice, so a win here saves 2147483647 + 1000 = 2147484647.
			s.userInfo.chips = int.MaxValue;
			last = Play("Pig", out _);
		}
		// Choosing room 0 reloads the free-play balance that the double down saved.
		Harness.Run(Harness.Obj("Lobby"), new LobbyChooseRoom { roomId = 0 });
		Assert.Equal(2147484647, s.userInfo.chips);

		Harness.LogIn();
		seen.Clear();
		for (int i = 0; i < 30 && seen.Count < 2; i++)
		{
			SpinOnline();
			long chips = s.userInfo.chips;
			string ended = Play("Lobster", out var dd);
			seen.Add(ended);
			bool won = ended == "WIN";
			// A win doubles the 500 stake into lastWinChip and adds 500 to the balance; a loss
			// takes 500 away and leaves lastWinChip at 0.
			Assert.Equal((won ? 1000 : 0, won ? chips + 500 : chips - 500), (s.lastWinChip, s.userInfo.chips));
			// The lobster wins when the wheel stops at 200 degrees or more, and the pig below 150.
			Assert.Equal(won, dd.ZRotation.Value >= 200);
			if (!won)
			{
				// The lost double down is over: playing it again fails.
				Assert.Equal("FAIL", Play("Pig", out _));
				Assert.Contains("No double down", DeltaDNAManager.lastEvent);
			}
		}
		Assert.Equal(new HashSet<string> { "WIN", "LOSE" }, seen);
	}
}

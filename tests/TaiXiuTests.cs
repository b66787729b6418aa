/*
 * Walks a TaiXiu table through its BET, BAL, PAY and FIN stages by polling TXWSGameInfo against
 * the test server, checking the labels, balance markers and dice shown at each stage. It then runs
 * the refund, result, leaderboard and history actions. Wire fills each action's public fields with
 * objects under "TX/", and the shared TXActionBase statics carry the round between calls.
 */
using System;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class TaiXiuTests
{
	// Gives each screen field of the action an object under "TX/" named after the field, and each
	// event the field's name.
	static T Wire<T>(T action) where T : FsmStateAction
	{
		// Only public fields are visited; a field of an unlisted type is left as it is.
		foreach (var f in typeof(T).GetFields())
		{
			Type t = f.FieldType;
			string path = "TX/" + f.Name;
			// Increment fields get a plain label or sprite created at their path first, so that
			// the increment component found there has one to drive.
			if (t == typeof(UILabelIncrement))
				Harness.Get<UILabel>(path);
			if (t == typeof(UISpriteFillIncrement))
				Harness.Get<UISprite>(path);
			// Texture2D[] fields get six textures, indexed by die value minus 1. Any other
			// component type is fetched by calling Harness.Get<T> through reflection.
			object v = t == typeof(FsmEvent) ? new FsmEvent(f.Name) : t == typeof(GameObject) ? Harness.Obj(path) : t == typeof(Transform) ? Harness.Obj(path).transform
				: t == typeof(Material) ? new Material() : t == typeof(Texture2D[]) ? Enumerable.Range(0, 6).Select(_ => new Texture2D(1, 1)).ToArray()
				: typeof(Component).IsAssignableFrom(t) ? typeof(Harness).GetMethod("Get").MakeGenericMethod(t).Invoke(null, new object[] { path }) : null;
			if (v != null)
				f.SetValue(action, v);
		}
		return action;
	}

	static string Run(FsmStateAction action)
	{
		// Returns the name of whichever of the two events the action fired.
		return Harness.Run(Harness.Obj("TX"), action, "successEvent", "failEvent");
	}

	static string Text(string field)
	{
		return Harness.Text("TX/" + field);
	}

	static bool Active(string field)
	{
		return Harness.Obj("TX/" + field).activeSelf;
	}

	[Fact]
	public void TaiXiuTableWalksItsStagesAndShowsResultRefundLeadersAndHistory()
	{
		// One-second stages let all four pass within the 15-second deadline below. This is set
		// before Reset starts the server.
		GameServer.TaiXiuStageSeconds = 1;
		Harness.Reset(withServer: true);
		Harness.LogIn();
		TXActionBase.taiXiuInfo = new TaiXiuInfo();
		TXActionBase.taixiuResult = new TaiXiuResult();
		TXActionBase.taixiuBet = new TaiXiuBet { chip = 5000, option = 1 };
		TXActionBase.taixiuLog = new TaiXiuLog();
		TXWSGameInfo info = Wire(new TXWSGameInfo());
		TaiXiuResult r = TXActionBase.taixiuResult;
		string[] bal = { "transBalTAIL", "transBalTAIR", "transBalXIUL", "transBalXIUR" };
		DateTime end = DateTime.Now.AddSeconds(15);
		int tai = 0, xiu = 0;
		foreach (string stage in new[] { "BET", "BAL", "PAY", "FIN" })
		{
			// Polls as the table does, each stage more than once.
			while (TXActionBase.taiXiuInfo.stage != stage && DateTime.Now < end)
				Assert.Equal("successEvent", Run(info));
			Assert.Equal(stage, TXActionBase.taiXiuInfo.stage);
			Assert.Equal("#" + TXActionBase.taiXiuInfo.taixiuId, Text("lbSession"));
			Assert.Equal(TXActionBase.taiXiuInfo.remaining.ToString(), Text("lbTime"));
			Assert.True(r.totalBetTai > 0 && r.userBetTai > 0);
			Assert.Equal(GameState.FormatLong(r.userBetXiu), Text("userBetXiu"));
			if (stage == "BET")
			{
				Assert.Equal("ĐẶT CƯỢC", Text("lbTitle"));
				Assert.DoesNotContain(bal, Active);
				Assert.False(Active("animCanDown"));
				(tai, xiu) = (r.totalBetTai, r.totalBetXiu);
			}
			else if (stage == "BAL")
			{
				Assert.Equal(("CÂN KÈO", "CÂN KÈO VÀ HOÀN TIỀN"), (Text("lbTitle"), Text("lbLog")));
				// Balanced: both sides keep the smaller pool, and the heavier side is marked.
				Assert.Equal(Math.Min(tai, xiu), r.totalBetTai);
				Assert.Equal(Math.Min(tai, xiu), r.totalBetXiu);
				Assert.Equal((tai > xiu, tai <= xiu), (Active("transBalTAIL"), Active("transBalXIUR")));
				Assert.Equal((float)Math.Min(tai, xiu) / (tai + xiu), info.spriteXIU.GetComponent<UISprite>().fillAmount);
			}
			else
			{
				Assert.Equal(stage == "PAY" ? "KẾT QUẢ" : "PHIÊN TIẾP THEO", Text("lbTitle"));
				Assert.Equal(r.dice1 + r.dice2 + r.dice3, r.totalDice);
				// A total of 11 or more uses the blue sprite and anything lower the yellow one,
				// spelled as the code has it.
				Assert.Equal((r.totalDice.ToString(), r.totalDice >= 11 ? "show_point_blue" : "show_point_yelllow"), (Text("lbResult"), info.spriteBgResult.spriteName));
				Assert.Same(info.textureDices[r.dice1 - 1], info.matDice1.mainTexture);
				Assert.DoesNotContain(bal, Active);
				Assert.Equal(stage == "FIN", Active("animDice"));
			}
		}
		// However many polls ran, the log holds exactly one start line for the round.
		Assert.Single(TXActionBase.taixiuLog.lines, l => l.StartsWith("==== BẮT ĐẦU PHIÊN #"));
		// A poll without the round's detail clears the players' counts and waits for the next one.
		Assert.Equal("successEvent", Harness.Answering("{\"status\":{\"code\":0},\"taiXiuId\":7,\"remaining\":30,\"stage\":\"BET\"}", () => Run(info)));
		// The player's Tai count is cleared, and the stage stays FIN even though the reply says
		// BET.
		Assert.Equal(("0", "FIN"), (Text("userBetTai"), TXActionBase.taiXiuInfo.stage));

		Assert.Equal("successEvent", Run(Wire(new TXWSRefund())));
		// The 5000-chip bet on option 1 comes back on the Tai side, formatted as "5.000"; the Xiu
		// side is left empty.
		Assert.Equal(("5.000", ""), (Text("lbPlayerBetTai"), Text("lbPlayerBetXiu")));
		Assert.Equal("successEvent", Run(Wire(new TXWSGameResult())));
		Assert.Equal("txPlayerReceiveResult: " + TXActionBase.taiXiuInfo.taixiuId + ", 0, player1, 50000000, TAI", DeltaDNAManager.lastEvent);

		Assert.Equal("successEvent", Run(Wire(new TXWSLeaderboard())));
		var leaders = Harness.Get<InfiniteTXListLeaderboard>("TX/infiniteList").rows.Select(row => row.GetComponent<UILabel>().text);
		// Two leaders per row, with rank, name and formatted chips, so five leaders fill three
		// rows.
		Assert.Equal(new[] { "1\tRong Vang\t50.000.000\t2\tHo Bac\t25.000.000", "3\tPhuong Hoang\t16.666.666\t4\tKy Lan\t12.500.000", "5\tRua Than\t10.000.000" }, leaders);

		Assert.Equal("successEvent", Run(Wire(new TXWSPlayHistory())));
		var history = Harness.Get<InfiniteListPlayHistory>("TX/infiniteList").rows.Select(row => row.GetComponent<UILabel>().text.Split('\t')).ToArray();
		// History rows hold the session, a time of "HH:mm dd/MM/yyyy", then side, bet and win, and
		// lastly the total with its three dice.
		Assert.Equal(new[] { "#998", "#999" }, history.Select(h => h[0]));
		Assert.Matches(@"^\d\d:\d\d \d\d/\d\d/\d{4}$", history[0][1]);
		Assert.Equal(new[] { "TÀI", "10.000", "0" }, history[0][2..5]);
		Assert.Matches(@"^\d+ \(\d-\d-\d\)$", history[0][5]);
	}
}

/*
 * Tests the lobby header. When nobody is logged in, LobbyInitScreen seeds free-play values into
 * PlayerPrefs and room 0, applies the saved sound setting, and fires LOGIN if auto login is on.
 * After a login it finishes instead and shows the account in place of the Login and Register
 * buttons. The update actions then fill the header, chips, jackpot and level. Several of these
 * labels count up through UILabelIncrement, so the test runs 60 frames before reading them.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void LobbyHeaderSeedsFreePlayAutoLogsInAndShowsChipsJackpotAndLevel()
	{
		Harness.Reset(withServer: true);
		AudioListener.volume = 1;
		// A sound setting of 0 leads the init to set AudioListener.volume to 0, which is checked
		// below.
		PlayerPrefs.SetInt("settings/sound", 0);
		PlayerPrefs.SetInt("settings/autoLogin", 1);
		// With auto login on and no one logged in, the init ends by firing LOGIN.
		Assert.Equal("LOGIN", Harness.Run(Harness.Obj("Lobby"), Init(), "LOGIN"));
		GameState state = ActionBase.gameState;
		// On first start the free-play balance is seeded to 100000000, and room 0 gets a jackpot
		// of 50000000 and a bet of 10000.
		Assert.Equal(100000000, PlayerPrefs.GetInt("free/chips"));
		Assert.Equal(50000000, state.roomInfo[0].jackpot);
		Assert.Equal(10000, state.roomInfo[0].bet);
		Assert.Equal(0f, AudioListener.volume);
		// The flags follow Shown's order: Account, Login, Register, Chip, Charge.
		Assert.Equal(new[] { false, true, true, false, false }, Shown());

		Harness.LogIn();
		// This is set after the seeding, and room 0 then reads 7, so the init loads a saved
		// jackpot rather than seeding it again.
		PlayerPrefs.SetInt("free/jackpot", 7);
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Lobby"), Init(), "LOGIN"));
		Assert.Equal(7, state.roomInfo[0].jackpot);
		Assert.Equal("player1", Harness.Text("Header/Account"));
		// Init writes "0" into this label beforehand, so the empty text shows that the init
		// cleared it.
		Assert.Equal("", Harness.Text("Header/Chip/MoneyAmount Label"));
		Assert.Equal(new[] { true, false, false, true, true }, Shown());

		// The increment components give the labels their counting text, which needs frames to
		// reach its final value.
		Harness.Get<UILabelIncrement>("Header/Chip/MoneyAmount Label");
		Harness.Get<UILabel>("Chips");
		Harness.Get<UILabelIncrement>("Chips");
		Harness.Get<UILabel>("Jackpot");
		Harness.Get<UILabelIncrement>("Jackpot");
		var update = new LobbyUpdateScreen { accountName = Header("Account"), login = Header("Login"), register = Header("Register"), chip = Header("Chip"),
			trade = Header("Trade"), charge = Header("Charge") };
		var level = new LobbyUpdateLevel { levelObject = Header("Level"), levelText = Harness.With<UILabel>("Header/Level/Text"),
			levelProgress = Harness.With<UISprite>("Header/Level/Bar") };
		Harness.Run(Harness.Obj("Header"), new FsmStateAction[] { update, level });
		Harness.Run(Harness.Obj("Chips"), new LobbyUpdateChipsText());
		Harness.Run(Harness.Obj("Jackpot"), new LobbyUpdateJackpotText { roomId = 0 });
		EngineLoop.Run(60);
		Assert.Equal("Player 1", Harness.Text("Header/Account"));
		Assert.False(Header("Trade").activeSelf);
		// The formatted value uses dots between thousands: 50000000 becomes "50.000.000".
		Assert.Equal("50.000.000", Harness.Text("Header/Chip/MoneyAmount Label"));
		Assert.Equal("50.000.000", Harness.Text("Chips"));
		Assert.Equal("7", Harness.Text("Jackpot"));
		Assert.True(Header("Level").activeSelf);
		Assert.Equal("Cấp 1", Harness.Text("Header/Level/Text"));
		Assert.Equal(61, Harness.Get<UISprite>("Header/Level/Bar").width);
	}

	static GameObject Header(string name)
	{
		return Harness.Obj("Header/" + name);
	}

	/// <summary>
	/// It writes "0" into the money label so that the init clearing it can be seen.
	/// </summary>
	static LobbyInitScreen Init()
	{
		Harness.Get<UILabel>("Header/Account");
		Harness.Get<UILabel>("Header/Chip/MoneyAmount Label").text = "0";
		return new LobbyInitScreen { accountName = Header("Account"), login = Header("Login"), register = Header("Register"), chip = Header("Chip"),
			charge = Header("Charge"), loginEvent = new FsmEvent("LOGIN") };
	}

	static bool[] Shown()
	{
		return new[] { "Account", "Login", "Register", "Chip", "Charge" }.Select(n => Header(n).activeSelf).ToArray();
	}
}

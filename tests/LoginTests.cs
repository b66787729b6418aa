/*
 * Tests login and logout. IngameCheckLogin finishes and raises the message-box prompt while logged
 * out, and fires IN once logged in. SDKLoginInitScreen refills the form from the saved name and
 * password. SettingsLoginLogout first asks through the message box. On accept it ends the session,
 * clears the saved password and turns auto login off. The logout request is not awaited, so the
 * test polls the inbox check until the old token is refused.
 */
using System.Threading;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void LoginKeepsUserAndCredentialsAndLogoutAsksThenEndsTheSession()
	{
		Harness.Reset(withServer: true);
		// The box listens for the "MESSAGEBOX / Show" broadcast that the check and the logout
		// send.
		Fsm box = MessageBoxTests.Box("MessageBox", "MESSAGEBOX / Show");
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Room"), Check(), "IN"));
		Assert.Equal("Bạn chưa đăng nhập vào game. Đăng nhập bây giờ?", Harness.Text("MessageBox/Box/Message"));
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Lobby"), new LobbyLogin()));
		Harness.LogIn();

		GameState state = ActionBase.gameState;
		Assert.True(state.isLoggedIn);
		Assert.Equal("player1", state.userInfo.accountName);
		Assert.Equal(50000000, state.userInfo.chips);
		Assert.NotEqual(string.Empty, state.userInfo.token);
		// Harness.Run adds a new FSM to its owner on each call, so this run uses a separate
		// object.
		Assert.Equal("IN", Harness.Run(Harness.Obj("Room2"), Check(), "IN"));

		// The inputs start empty, so the values checked below must come from the init action.
		var screen = new SDKLoginInitScreen { accountNameInput = Harness.Input("Form/Name", ""), passwordInput = Harness.Input("Form/Password", ""),
			errorLabel = Harness.With<UILabel>("Form/Error") };
		Harness.Run(Harness.Obj("Form"), screen);
		Assert.Equal("player1", Harness.Get<UIInput>("Form/Name").value);
		Assert.Equal("secret", Harness.Get<UIInput>("Form/Password").value);
		Assert.False(Harness.Obj("Form/Error").activeSelf);

		// The settings button enters the state; the box's accept enters it again.
		state.roomId = 3;
		// The FSM starts in Run, and room 3 makes the logout end in LEAVE. With roomId -1 further
		// down, it ends in REFRESH.
		Fsm settings = Harness.Fsm(Harness.Obj("Settings"), new FsmStateAction[] { new SettingsLoginLogout { leaveRoomEvent = new FsmEvent("LEAVE"),
			refreshLobbyEvent = new FsmEvent("REFRESH") } }, "LEAVE", "REFRESH");
		// The box's accept broadcasts "MESSAGEBOX / Accept", and this global transition re-enters
		// Run so the action finishes the logout.
		settings.AddGlobalTransition("MESSAGEBOX / Accept", "Run");
		settings.AddGlobalTransition("TAP", "Run");
		// This first pass only asks for confirmation, so the player stays logged in.
		EngineLoop.Run(1);
		Assert.True(state.isLoggedIn);
		Assert.Equal("Bạn có chắc chắn muốn đăng xuất không?", Harness.Text("MessageBox/Box/Message"));
		box.Event("ACCEPT");
		Assert.Equal("LEAVE", settings.ActiveStateName);
		Assert.False(state.isLoggedIn);
		Assert.Equal("", PlayerPrefs.GetString("password"));
		Assert.Equal(0, PlayerPrefs.GetInt("settings/autoLogin"));
		// Logout's request is not waited for: the old token stops working once it arrives.
		Assert.True(SpinWait.SpinUntil(() =>
		{
			// -1 serves as a marker: if the check leaves it unchanged, the request with the old
			// token did not succeed. The wait is capped at 5000 ms.
			WSCheckNewUserMessages.newMessages = -1;
			Harness.Run(Harness.Obj("Inbox"), new WSCheckNewUserMessages());
			return WSCheckNewUserMessages.newMessages == -1;
		}, 5000));

		// Entering again while logged out and outside any room ends in REFRESH and turns auto
		// login back on.
		state.roomId = -1;
		settings.Event("TAP");
		Assert.Equal("REFRESH", settings.ActiveStateName);
		Assert.Equal(1, PlayerPrefs.GetInt("settings/autoLogin"));
	}

	static IngameCheckLogin Check()
	{
		return new IngameCheckLogin { callbackFsm = Harness.Obj("Room"), loggedInEvent = new FsmEvent("IN") };
	}
}

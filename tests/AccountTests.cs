/*
 * Tests the account screens: register, account view, password change and recovery, settings, and
 * form validation. Each test builds an FSM action over scene objects from Harness, runs it on a
 * GameObject, and checks labels, inputs, game state and the event the action ended with. The
 * helpers at the bottom build the login, change and forgot actions on one shared "Form" object,
 * wired to "OK" and "FAIL" events. Tests that talk to the server call Harness.Reset(withServer:
 * true) and then Harness.LogIn before any action that needs a logged-in user.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class AccountTests
{
	[Fact]
	public void RegisterScreenClearsTheForm()
	{
		Harness.Reset();
		// These are the path suffixes of the five inputs below, so the loop can check that every
		// one of them was emptied.
		string[] fields = { "Name", "Email", "Phone", "Password", "Retyped" };
		var init = new SDKRegisterInitScreen { accountNameInput = In("Reg/Name", "a"), emailInput = In("Reg/Email", "b"), phoneInput = In("Reg/Phone", "c"),
			passwordInput = In("Reg/Password", "d"), retypedPasswordInput = In("Reg/Retyped", "e"), errorLabel = Error() };
		// Harness.Run returns the name of the event the action ended with; a screen init with no
		// events of its own ends with FINISHED.
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Reg"), init));
		foreach (string f in fields)
			Assert.Equal("", Harness.Get<UIInput>("Reg/" + f).value);
		// The form's error label must also be hidden after the init.
		Assert.False(Error().activeSelf);
	}

	[Fact]
	public void AccountScreenShowsTheUserAndFillsInMissingContacts()
	{
		Harness.Reset(withServer: true);
		Harness.LogIn();
		// The order is account name, display name, email, phone, as the four labels of the account
		// screen show them.
		Assert.Equal(new[] { "player1", "Player 1", "player1@example.com", "0900000001" }, Account());
		// With the display name, email and phone blanked, the screen falls back: the display name
		// shows the account name and both contacts show the placeholder text.
		ActionBase.gameState.userInfo.displayName = ActionBase.gameState.userInfo.email = ActionBase.gameState.userInfo.phone = "";
		Assert.Equal(new[] { "player1", "player1", "(chưa có)", "(chưa có)" }, Account());
	}

	[Fact]
	public void ChangePasswordOnTheServerNotifiesAndTakesTheNewPassword()
	{
		Harness.Reset(withServer: true);
		// Gives the test a message box that answers this event, so the success notice can be read
		// from its message label.
		MessageBoxTests.Box("SDKBox", "SDK-MESSAGEBOX / Show");
		Harness.LogIn();
		Assert.Equal("OK", Harness.Run(Harness.Obj("Pass"), Change("secret", "fresh", "fresh"), "OK", "FAIL"));
		Assert.Equal("Thay đổi mật khẩu thành công", Harness.Text("SDKBox/Box/Message"));
		// Logging in with the new password succeeding proves the server kept the change.
		Assert.Equal("OK", Login("fresh"));
	}

	[Fact]
	public void ForgottenPasswordShowsTheAccountAndRecoversWithTheCode()
	{
		Harness.Reset(withServer: true);
		ActionBase.gameState.userInfo.accountName = "player1";
		ActionBase.gameState.userInfo.phone = "0900000001";
		// This init reads the account name and phone from game state; the same instance is reused
		// for the second recovery below.
		var init = new SDKForgotPassVerifyInit { labelName = Harness.Get<UILabel>("Forgot/Name"), labelPhone = Harness.Get<UILabel>("Forgot/Phone") };
		// The init only fills labels and ends on no awaited event, so it is installed as a state
		// and left to enter during one engine frame.
		Harness.Fsm(Harness.Obj("Forgot"), new FsmStateAction[] { init });
		EngineLoop.Run(1);
		// The label text starts with a markup prefix, so only its end is compared.
		Assert.EndsWith("[000000]player1", Harness.Text("Forgot/Name"));
		Assert.Contains("[000000]0900000001[-]", Harness.Text("Forgot/Phone"));
		Assert.Equal("OK", Harness.Run(Harness.Obj("Verify"), Forgot("123456", "fresh", "fresh"), "OK", "FAIL"));
		Assert.Equal("OK", Login("fresh"));

		// After a refused login, the recovery names and resets the typed account.
		Assert.Equal("FAIL", Harness.Run(Harness.Obj("Form"), Login("player2", "wrong"), "OK", "FAIL"));
		// A new object gets its own FSM so the same init enters again. It now shows player2, the
		// name typed into the refused login, not the stored player1.
		Harness.Fsm(Harness.Obj("Forgot2"), new FsmStateAction[] { init });
		EngineLoop.Run(1);
		Assert.EndsWith("[000000]player2", Harness.Text("Forgot/Name"));
		Assert.Equal("OK", Harness.Run(Harness.Obj("Verify"), Forgot("123456", "new", "new"), "OK", "FAIL"));
		Assert.Equal("OK", Harness.Run(Harness.Obj("Form"), Login("player2", "new"), "OK", "FAIL"));
	}

	[Fact]
	public void SettingsShowLoginStateMessagesAndToggleSound()
	{
		Harness.Reset(withServer: true);
		Settings();
		Assert.Equal(new[] { "TÀI KHOẢN", "Đăng nhập" }, new[] { Harness.Text("Set/Account"), Harness.Text("Set/Login") });
		// While logged out, the trade-history button is disabled and its label is dimmed to a red
		// channel of 0.7.
		Assert.False(Harness.Get<UIButton>("Set/Trade").isEnabled);
		Assert.Equal(0.7f, Harness.Get<UILabel>("Set/Trade").color.r);
		Assert.False(Harness.Obj("Set/Inbox/New").activeSelf);
		Assert.False(Harness.Obj("Set/Chat").activeSelf);

		Harness.LogIn();
		ActionBase.gameState.roomId = 2;
		// Both actions must end FINISHED. The two unread messages they find show up as "2" in the
		// inbox indicator and the messages label below.
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Set"), new FsmStateAction[] { new WSCheckNewUserMessages(), new SettingsShowStarSafe() }));
		Harness.Run(Harness.Obj("Set"), new SettingsUpdateNewMessages { newMessageLabel = Harness.With<UILabel>("Set/Messages") });
		// The init screen runs again so that it reads the logged-in state.
		Settings();
		Assert.Equal(new[] { "Player 1", "Đăng xuất", "2", "2" }, new[] { Harness.Text("Set/Account"), Harness.Text("Set/Login"), Harness.Text("Set/Inbox/New"),
			Harness.Text("Set/Messages") });
		Assert.True(Harness.Get<UIButton>("Set/Trade").isEnabled);
		Assert.True(Harness.Obj("Set/Inbox/New").activeSelf);
		Assert.True(Harness.Obj("Set/Chat").activeSelf);
		Assert.Equal("sound-on", Harness.Get<UISprite>("Set/Sound").spriteName);

		// The volume starts at 1 so the toggle turns sound off. The toggle then writes 0 to both
		// AudioListener.volume and the "settings/sound" pref; the default of 1 in GetInt shows the
		// pref was really written.
		AudioListener.volume = 1;
		Harness.Run(Harness.Obj("Set"), new SettingsToggleSound { soundIcon = Harness.Obj("Set/Sound") });
		Assert.Equal("sound-off", Harness.Get<UISprite>("Set/Sound").spriteName);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("settings/sound", 1));
	}

	[Fact]
	public void FormsShowTheirErrorAndFail()
	{
		Harness.Reset(withServer: true);
		// A name of a single space is refused as if nothing had been typed.
		Fails(Login(" ", "x"), "Bạn chưa nhập tên tài khoản");
		Fails(Login("player1", "wrong"), "Wrong account name or password");
		// The refused login leaves the user logged out, so LogIn is needed before the
		// password-change cases.
		Assert.False(ActionBase.gameState.isLoggedIn);
		Harness.LogIn();
		// The old password "secret" is correct here, so only the missing or mismatched retype
		// makes these two fail.
		Fails(Change("secret", "a", ""), "Bạn chưa xác nhận mật khẩu mới");
		Fails(Change("secret", "a", "b"), "Mật khẩu xác nhận không đúng");
		Fails(Change("wrong", "a", "a"), "Wrong old password");
		Fails(Forgot("", "a", "a"), "Bạn chưa nhập mã xác thực");
		Fails(Forgot("123456", "a", "b"), "Mật khẩu xác nhận không đúng");
		Fails(Forgot("654321", "a", "a"), "Wrong account name or verification code");
		// None of the failed changes took effect, so the original password still logs in.
		Assert.Equal("OK", Login("secret"));
	}

	static void Fails(FsmStateAction form, string message)
	{
		// The label is hidden first, so its being active afterwards proves the failing action
		// showed it.
		Error().SetActive(false);
		Assert.Equal("FAIL", Harness.Run(Harness.Obj("Form"), form, "OK", "FAIL"));
		Assert.Equal(message, Harness.Text("Form/Error"));
		Assert.True(Error().activeSelf);
	}

	static GameObject Error()
	{
		// Every form helper shares this one error label.
		return Harness.With<UILabel>("Form/Error");
	}

	static GameObject In(string path, string value)
	{
		return Harness.Input(path, value);
	}

	static SDKWSLogin Login(string name, string password)
	{
		ActionBase.gameState.serviceId = "1";
		// All form helpers put their inputs under "Form", so building one form rewrites the input
		// objects an earlier form used.
		return new SDKWSLogin { accountNameInput = In("Form/Name", name), passwordInput = In("Form/Password", password), errorLabel = Error(),
			successEvent = new FsmEvent("OK"), failEvent = new FsmEvent("FAIL") };
	}

	static string Login(string password)
	{
		// Logs player1 in with the given password and returns "OK" or "FAIL".
		return Harness.Run(Harness.Obj("Form"), Login("player1", password), "OK", "FAIL");
	}

	static SDKWSChangePassword Change(string old, string password, string retyped)
	{
		return new SDKWSChangePassword { oldPasswordInput = In("Form/Old", old), newPasswordInput = In("Form/New", password), reNewPasswordInput = In("Form/Re", retyped),
			errorLabel = Error(), successEvent = new FsmEvent("OK"), failEvent = new FsmEvent("FAIL") };
	}

	static SDKWSForgotPassVerify Forgot(string otp, string password, string retyped)
	{
		return new SDKWSForgotPassVerify { otpInput = In("Form/Otp", otp), passwordInput = In("Form/New", password), retypedPasswordInput = In("Form/Re", retyped),
			errorLabel = Error(), successEvent = new FsmEvent("OK"), failEvent = new FsmEvent("FAIL") };
	}

	static string[] Account()
	{
		// A new init on each call re-reads the current game state into the four labels.
		var init = new SDKAccountInitScreen { lbAccount = Harness.Get<UILabel>("Acc/Name"), lbDisplayName = Harness.Get<UILabel>("Acc/Display"),
			lbEmail = Harness.Get<UILabel>("Acc/Email"), lbPhone = Harness.Get<UILabel>("Acc/Phone") };
		Harness.Run(Harness.Obj("Acc"), init);
		return new[] { init.lbAccount.text, init.lbDisplayName.text, init.lbEmail.text, init.lbPhone.text };
	}

	static void Settings()
	{
		// Gives each button object a UIButton, the inbox indicator a UILabel and the sound object
		// a UISprite. The init screen below drives these components, and the tests read them back.
		foreach (string b in new[] { "Transfer", "Exchange", "Trade", "Inbox", "Sell" })
			Harness.Get<UIButton>("Set/" + b);
		Harness.Get<UILabel>("Set/Inbox/New");
		Harness.Get<UISprite>("Set/Sound");
		var init = new SettingsInitScreen { accountName = Harness.With<UILabel>("Set/Account"), login = Harness.With<UILabel>("Set/Login"),
			transferHistory = SetLabel("Transfer"), exchangeCoin = SetLabel("Exchange"), tradeHistory = SetLabel("Trade"), inbox = SetLabel("Inbox"), inboxIndicator = Harness.Obj("Set/Inbox/New"),
			sellCoin = SetLabel("Sell"), soundIcon = Harness.Obj("Set/Sound"), chat = Harness.Obj("Set/Chat") };
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Set"), init));
	}

	static GameObject SetLabel(string button)
	{
		return Harness.With<UILabel>("Set/" + button);
	}
}

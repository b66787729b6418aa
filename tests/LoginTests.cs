using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void LoginKeepsUserAndCredentialsWhichTheLoginScreenReadsBack()
	{
		Harness.Reset(withServer: true);
		Harness.LogIn();

		GameState state = ActionBase.gameState;
		Assert.True(state.isLoggedIn);
		Assert.Equal("player1", state.userInfo.accountName);
		Assert.Equal(50000000, state.userInfo.chips);
		Assert.NotEqual(string.Empty, state.userInfo.token);

		var screen = new SDKLoginInitScreen { accountNameInput = Harness.Input("Form/Name", ""), passwordInput = Harness.Input("Form/Password", ""),
			errorLabel = Harness.With<UILabel>("Form/Error") };
		Harness.Run(Harness.Obj("Form"), screen);
		Assert.Equal("player1", Harness.Get<UIInput>("Form/Name").value);
		Assert.Equal("secret", Harness.Get<UIInput>("Form/Password").value);
	}
}

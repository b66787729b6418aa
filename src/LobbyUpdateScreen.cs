/*
 * Refreshes the lobby header for a logged-in user. It shows the trade button only when in-app
 * purchase is enabled, names the user, tweens the chips from zero, and swaps login and register
 * for the account and chip widgets.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class LobbyUpdateScreen : ActionBase
{
	[RequiredField]
	public FsmGameObject accountName, login, register, chip, trade, charge;

	public override void OnEnter()
	{
		base.OnEnter();

		DoUpdateScreen();

		Finish();
	}

	protected void DoUpdateScreen()
	{
		if (gameState.enableIAP == false)
		{
			trade.Value.SetActive(false);
		}
		else
		{
			trade.Value.SetActive(true);
		}

		// Falls back to the account name when the display name is empty.
		accountName.Value.GetComponent<UILabel>().text = gameState.userInfo.displayName != string.Empty ? gameState.userInfo.displayName : gameState.userInfo.accountName;
		chip.Value.transform.Find("MoneyAmount Label").gameObject.GetComponent<UILabelIncrement>().TweenValue(0, gameState.userInfo.chips);

		accountName.Value.SetActive(true);
		login.Value.SetActive(false);
		register.Value.SetActive(false);
		chip.Value.SetActive(true);

		Finish();
	}
}

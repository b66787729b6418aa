using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// Sets up offline free-play balances on first run and shows the lobby header according to login
/// state.
/// </summary>
public class LobbyInitScreen : ActionBase
{
	[RequiredField]
	public FsmGameObject accountName, login, register, chip, charge;
	public FsmEvent loginEvent;

	public override void OnEnter()
	{
		base.OnEnter();

		DoInitScreen();

		Finish();
	}

	protected void DoInitScreen()
	{
		// -1 marks a first run: the free-play values are seeded only when no chip count is stored
		// yet, neither as an int nor as the text that holds a larger count.
		if (PlayerPrefs.GetInt("free/chips", -1) == -1 && PlayerPrefs.GetString("free/chips") == string.Empty)
		{
			PlayerPrefs.SetInt("free/chips", 100000000); 
			PlayerPrefs.SetString("free/bet", "[1]");
			PlayerPrefs.SetInt("free/freeSpins", 0);
			PlayerPrefs.SetInt("free/jackpot", 50000000);
			PlayerPrefs.SetInt("free/spins", 0);
		}

		// Room 0 is always given a bet of 10000 and takes its jackpot from the stored free-play
		// value.
		gameState.roomInfo[0].bet = 10000;
		gameState.roomInfo[0].jackpot = PlayerPrefs.GetInt("free/jackpot");

		if (gameState.isLoggedIn)
		{
			accountName.Value.GetComponent<UILabel>().text = gameState.userInfo.accountName;
			// The chip label is cleared here; it is filled in later by the chip-update actions.
			chip.Value.transform.Find("MoneyAmount Label").GetComponent<UILabel>().text = string.Empty;
		}

		accountName.Value.SetActive(gameState.isLoggedIn);
		login.Value.SetActive(!gameState.isLoggedIn);
		register.Value.SetActive(!gameState.isLoggedIn);
		chip.Value.SetActive(gameState.isLoggedIn);
		charge.Value.SetActive(gameState.isLoggedIn);

		AudioListener.volume = PlayerPrefs.GetInt("settings/sound", 1);

		// Auto-login fires only when not already logged in, and only if a login event is assigned.
		if (!gameState.isLoggedIn && PlayerPrefs.GetInt("settings/autoLogin", 0) == 1)
		{
			if (ReferenceEquals(loginEvent, null) == false)
				Fsm.Event(loginEvent);
		}

		Finish();
	}
}

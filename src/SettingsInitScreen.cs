/*
 * Refreshes the settings screen each time its state is entered, from the login flag, room id,
 * unread message count and stored sound preference. Entries that need an account get white labels
 * and enabled buttons when logged in, or grey labels and disabled buttons otherwise. The inbox
 * entry and its badge are optional and are only touched when the inbox object is assigned. The
 * action then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class SettingsInitScreen : ActionBase
{
	[RequiredField]
	public FsmGameObject accountName;

	[RequiredField]
	public FsmGameObject login;

	[RequiredField]
	public FsmGameObject transferHistory;

	[RequiredField]
	public FsmGameObject exchangeCoin;

	[RequiredField]
	public FsmGameObject tradeHistory;

	public FsmGameObject inbox;

	public FsmGameObject inboxIndicator;

	[RequiredField]
	public FsmGameObject sellCoin;

	[RequiredField]
	public FsmGameObject soundIcon;

	[RequiredField]
	public FsmGameObject chat;

	public override void OnEnter()
	{
		base.OnEnter();

		// Update information
		if (gameState.isLoggedIn)
		{
			accountName.Value.GetComponent<UILabel>().text = gameState.userInfo.displayName;
			login.Value.GetComponent<UILabel>().text = "Đăng xuất";

			transferHistory.Value.GetComponent<UILabel>().color = Color.white;
			transferHistory.Value.GetComponent<UIButton>().isEnabled = true;

			exchangeCoin.Value.GetComponent<UILabel>().color = Color.white;
			exchangeCoin.Value.GetComponent<UIButton>().isEnabled = true;

			tradeHistory.Value.GetComponent<UILabel>().color = Color.white;
			tradeHistory.Value.GetComponent<UIButton>().isEnabled = true;

			if (inbox.Value != null)
			{
				inbox.Value.GetComponent<UILabel>().color = Color.white;
				inbox.Value.GetComponent<UIButton>().isEnabled = true;

				// The badge is active only for one or more unread messages; counts of 100 or more
				// read "99*", so 7 shows "7" and 120 shows "99*".
				inboxIndicator.Value.SetActive(WSCheckNewUserMessages.newMessages > 0);
				inboxIndicator.Value.GetComponent<UILabel>().text = WSCheckNewUserMessages.newMessages < 100 ? WSCheckNewUserMessages.newMessages.ToString() : "99*";
			}

			sellCoin.Value.GetComponent<UILabel>().color = Color.white;
			sellCoin.Value.GetComponent<UIButton>().isEnabled = true;
		}
		else
		{
			accountName.Value.GetComponent<UILabel>().text = "TÀI KHOẢN";
			login.Value.GetComponent<UILabel>().text = "Đăng nhập";

			// Disabled entries all use the same 0.7 grey at full opacity.
			transferHistory.Value.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
			transferHistory.Value.GetComponent<UIButton>().isEnabled = false;

			exchangeCoin.Value.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
			exchangeCoin.Value.GetComponent<UIButton>().isEnabled = false;

			tradeHistory.Value.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
			tradeHistory.Value.GetComponent<UIButton>().isEnabled = false;

			if (inbox.Value != null)
			{
				inbox.Value.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
				inbox.Value.GetComponent<UIButton>().isEnabled = false;

				inboxIndicator.Value.SetActive(false);
			}

			sellCoin.Value.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
			sellCoin.Value.GetComponent<UIButton>().isEnabled = false;
		}

		// A roomId of -1 is read as not being in a room, so chat is shown only while in one.
		if (gameState.roomId == -1)
		{
			chat.Value.SetActive(false);
		}
		else
		{
			chat.Value.SetActive(true);
		}

		// The preference defaults to 1 when never saved, so a fresh install shows the on icon; any
		// other stored value shows the off icon.
		soundIcon.Value.GetComponent<UISprite>().spriteName = PlayerPrefs.GetInt("settings/sound", 1) == 1 ? "sound-on" : "sound-off";
		
		Finish();
	}
}

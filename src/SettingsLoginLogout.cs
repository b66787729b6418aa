/*
 * Handles the settings login/logout entry. A logged-out user is flagged for automatic login, a
 * logged-in user is first asked to confirm, and a confirmed logout ends the session and clears
 * that flag. After either change, the leave-room event fires when in a room and the lobby refresh
 * fires otherwise.
 */
using UnityEngine;

using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class SettingsLoginLogout : ActionBase
{
	[RequiredField]
	public FsmEvent leaveRoomEvent;

	[RequiredField]
	public FsmEvent refreshLobbyEvent;

	[RequiredField]
	[UIHint(UIHint.Variable)]
	public FsmBool isConfirmed;

	public override void OnEnter()
	{
		base.OnEnter();

		Debug.Log("gameState.roomId: " + gameState.roomId);
		Debug.Log("isConfirmed.Value: " + isConfirmed.Value);

		if (! gameState.isLoggedIn)
		{
			Debug.Log("gameState.roomId: " + gameState.roomId);
			PlayerPrefs.SetInt("settings/autoLogin", 1);
			if (gameState.roomId != -1)
			{
				Fsm.Event(leaveRoomEvent);
			}
			else
			{
				Fsm.Event(refreshLobbyEvent);
			}
		}
		else if (! isConfirmed.Value)
		{
			// The flag is set before the dialog so that the next entry, with it true, logs out;
			// the logout branch clears it again.
			isConfirmed.Value = true;
			MessageBox.ShowConfirmation("Bạn có chắc chắn muốn đăng xuất không?", Fsm);
		}
		else
		{
			SDKWSBase.Logout(gameState.serviceId, gameState.userInfo.token);

			isConfirmed.Value = false;
			gameState.isLoggedIn = false;

			PlayerPrefs.SetInt("settings/autoLogin", 0);
			if (gameState.roomId != -1)
			{
				Fsm.Event(leaveRoomEvent);
			}
			else
			{
				Fsm.Event(refreshLobbyEvent);
			}
		}

		Finish();
	}
}

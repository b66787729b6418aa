/*
 * Reads the account name and password from the login inputs. When either is empty, it shows an
 * error without any request; otherwise it posts both to the Login service. A transport or server
 * error shows the message and sends failEvent when that is set. Success fills gameState.userInfo,
 * marks the player logged in, saves the credentials to PlayerPrefs and sends successEvent.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Logs in with the login screen's account name and password, keeps the user's details and stores
/// the credentials that SDKLoginInitScreen reads back.
/// </summary>
public class SDKWSLogin : SDKWSBase
{
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject accountNameInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject passwordInput;

	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject errorLabel;

	[RequiredField]
	public FsmEvent successEvent;

	public FsmEvent failEvent;

	private string accountName, password;

	public override void OnEnter()
	{
		// Only the name is trimmed, so spaces in the password count.
		accountName = accountNameInput.Value.GetComponent<UIInput>().value.Trim();
		password = passwordInput.Value.GetComponent<UIInput>().value;
		if (accountName.Equals(string.Empty) || password.Equals(string.Empty))
		{
			// Shows the message for whichever field is empty, checking the name first. ShowError
			// also sends failEvent, so the FSM can leave without a request being made.
			ShowError(accountName.Equals(string.Empty) ? "Bạn chưa nhập tên tài khoản" : "Bạn chưa nhập mật khẩu");
			Finish();
			return;
		}
		// Hides the error from any earlier attempt.
		errorLabel.Value.SetActive(false);
		service = "Login";
		WWWForm form = new WWWForm();
		form.AddField("serviceId", gameState.serviceId);
		form.AddField("accountName", accountName);
		form.AddField("password", password);
		// This path does not call Finish, so the state stays until a result handler sends an
		// event.
		web = new WWW(ws + service, form);
	}

	protected void ShowError(string message)
	{
		errorLabel.Value.GetComponent<UILabel>().text = message;
		errorLabel.Value.SetActive(true);
		// failEvent is optional, unlike successEvent.
		if (failEvent != null)
		{
			base.Fsm.Event(failEvent);
		}
	}

	protected override void ProcessIOError(string error)
	{
		ShowError(error);
	}

	protected override void ProcessErrorResult(int code, string message)
	{
		// Kept for the forgotten-password screen that may follow.
		gameState.userInfo.accountName = accountName;
		ShowError(message);
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		UserInfo user = gameState.userInfo;
		user.token = result["token"].ToString();
		user.accountName = result["accountName"].ToString();
		user.displayName = result["displayName"].ToString();
		user.email = result["email"].ToString();
		user.phone = result["phone"].ToString();
		// A value that fails to parse throws here, before isLoggedIn and the saved credentials are
		// set.
		user.chips = long.Parse(result["chips"].ToString());
		user.acc1Chips = long.Parse(result["acc1Chips"].ToString());
		user.acc2Chips = long.Parse(result["acc2Chips"].ToString());
		user.level = int.Parse(result["level"].ToString());
		user.currentPoint = int.Parse(result["currentPoint"].ToString());
		user.requiredPoint = int.Parse(result["requiredPoint"].ToString());
		user.reward = result["reward"].ToString();
		gameState.isLoggedIn = true;
		// Saves the name as entered and trimmed, not the server's accountName.
		PlayerPrefs.SetString("username", accountName);
		PlayerPrefs.SetString("password", password);
		base.Fsm.Event(successEvent);
	}
}

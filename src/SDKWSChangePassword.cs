/*
 * Changes the login password. OnEnter checks the old, new and repeated new password fields,
 * requires the two new values to match, then posts sessionId, serviceId and both passwords to
 * ChangeLoginPassword. The base OnUpdate dispatches the reply: errors are written to errorLabel,
 * and success shows a notification and fires successEvent. failEvent is optional, so every use of
 * it is null-checked.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSChangePassword : SDKWSBase
{
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject oldPasswordInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject newPasswordInput;

	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject reNewPasswordInput;

	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject errorLabel;

	[RequiredField]
	public FsmEvent successEvent;

	public FsmEvent failEvent;

	public override void OnEnter()
	{
		// The catch is empty because CheckAndGetInput has already shown the message, fired
		// failEvent and finished before it throws.
		try
		{
			// Only the old password is trimmed; the new one is sent exactly as typed, so the match
			// check below compares untrimmed text.
			string oldPassword = CheckAndGetInput(oldPasswordInput, "Bạn chưa nhập mật khẩu cũ").Trim();
			string newPassword = CheckAndGetInput(newPasswordInput, "Bạn chưa nhập mật khẩu mới");
			string retypedPassword = CheckAndGetInput(reNewPasswordInput, "Bạn chưa xác nhận mật khẩu mới");
			if (!newPassword.Equals(retypedPassword))
			{
				errorLabel.Value.GetComponent<UILabel>().text = "Mật khẩu xác nhận không đúng";
				errorLabel.Value.SetActive(true);
				if (failEvent != null)
				{
					base.Fsm.Event(failEvent);
				}
				Finish();
				return;
			}
			errorLabel.Value.SetActive(false);
			service = "ChangeLoginPassword";
			WWWForm form = new WWWForm();
			form.AddField("sessionId", gameState.userInfo.token);
			form.AddField("serviceId", gameState.serviceId);
			form.AddField("oldPassword", oldPassword);
			form.AddField("newPassword", newPassword);
			web = new WWW(ws + service, form);
		}
		catch
		{
		}
	}

	protected string CheckAndGetInput(FsmGameObject input, string message)
	{
		string value = input.Value.GetComponent<UIInput>().value;
		if (value.Equals(string.Empty))
		{
			errorLabel.Value.GetComponent<UILabel>().text = message;
			// The two logs record errorLabel's active state before and after it is shown.
			UnityEngine.Debug.Log("errorLabel :" + errorLabel.Value.activeSelf);
			errorLabel.Value.SetActive(true);
			UnityEngine.Debug.Log("errorLabel :" + errorLabel.Value.activeSelf);
			if (failEvent != null)
			{
				base.Fsm.Event(failEvent);
			}
			// Finishing before the throw means the caller's empty catch has nothing left to do.
			Finish();
			throw new UnityException();
		}
		return value;
	}

	protected override void ProcessIOError(string error)
	{
		errorLabel.Value.GetComponent<UILabel>().text = error;
		errorLabel.Value.SetActive(true);
		if (failEvent != null)
		{
			base.Fsm.Event(failEvent);
		}
	}

	protected override void ProcessErrorResult(int code, string message)
	{
		errorLabel.Value.GetComponent<UILabel>().text = message;
		errorLabel.Value.SetActive(true);
		if (failEvent != null)
		{
			base.Fsm.Event(failEvent);
		}
	}

	protected override void ProcessEmptyResult()
	{
		if (failEvent != null)
		{
			base.Fsm.Event(failEvent);
		}
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		// The notification is tied to the FSM on the owning object.
		SDKMessageBox.ShowNotification("Thay đổi mật khẩu thành công", base.Owner.GetComponent<PlayMakerFSM>().Fsm);
		base.Fsm.Event(successEvent);
	}
}

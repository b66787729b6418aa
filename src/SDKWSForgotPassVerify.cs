/*
 * Finishes password recovery. OnEnter checks the OTP, the new password and its repeat, requires
 * the two passwords to match, then posts the account name from gameState, the password and the OTP
 * to ConfirmAndRecoverPassword2. The base OnUpdate dispatches the reply: transport and server
 * errors are written to errorLabel, and success only fires successEvent. failEvent is optional, so
 * each use of it is null-checked.
 */
using HutongGames.PlayMaker;
using System;
using System.Collections;
using UnityEngine;

public class SDKWSForgotPassVerify : SDKWSBase
{
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject otpInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject passwordInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject retypedPasswordInput;

	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject errorLabel;

	[RequiredField]
	public FsmEvent successEvent;

	public FsmEvent failEvent;

	private string accountName;

	private string phone;

	/// <summary>
	/// Holds the trimmed OTP from the latest OnEnter.
	/// </summary>
	private string otp;

	public override void OnEnter()
	{
		// The catch stays empty because CheckAndGetInput has already shown the message, fired
		// failEvent and finished before throwing.
		try
		{
			otp = CheckAndGetInput(otpInput, "Bạn chưa nhập mã xác thực").Trim();
			string password = CheckAndGetInput(passwordInput, "Bạn chưa nhập mật khẩu đăng nhập");
			string retypedPassword = CheckAndGetInput(retypedPasswordInput, "Bạn chưa xác nhận mật khẩu đăng nhập");
			// Passwords are compared untrimmed, so a trailing space makes two otherwise equal
			// entries differ.
			if (!password.Equals(retypedPassword))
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
			service = "ConfirmAndRecoverPassword2";
			WWWForm form = new WWWForm();
			// The account name comes from gameState.userInfo, not from the accountName field.
			form.AddField("accountName", gameState.userInfo.accountName);
			form.AddField("password", password);
			form.AddField("otpCode", otp);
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
			UnityEngine.Debug.Log("errorLabel :" + errorLabel.Value.activeSelf);
			errorLabel.Value.SetActive(true);
			UnityEngine.Debug.Log("errorLabel :" + errorLabel.Value.activeSelf);
			if (failEvent != null)
			{
				base.Fsm.Event(failEvent);
			}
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

	/// <summary>
	/// The reply's content is not read; reaching here means the status code was zero or above.
	/// </summary>
	protected override void ProcessSuccessResult(IDictionary result)
	{
		base.Fsm.Event(successEvent);
	}
}

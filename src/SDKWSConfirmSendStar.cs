/*
 * Carries out a star transfer. OnEnter checks recipient, amount, transaction password and note,
 * keeps the amount as an int, and posts all of them to TransferStar. The base OnUpdate dispatches
 * the reply: failures show a notification and fire failEvent. Success reports the trade with the
 * balance expected afterwards, sends a notification through callbackFsm's FSM and fires
 * successEvent.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSConfirmSendStar : SDKWSBase
{
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject accountInput;

	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject numberInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject passwordInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject descriptionInput;

	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject errorLabel;

	[RequiredField]
	public FsmEvent successEvent;

	[RequiredField]
	public FsmEvent failEvent;

	[RequiredField]
	public FsmGameObject callbackFsm;

	/// <summary>
	/// Set in OnEnter and read in ProcessSuccessResult, so the success handler uses the typed
	/// amount.
	/// </summary>
	private int amountSend;

	public override void OnEnter()
	{
		try
		{
			string account = CheckAndGetInput(accountInput, "Bạn chưa nhập tài khoản người nhận");
			string amount = CheckAndGetInput(numberInput, "Bạn chưa nhập số sao chuyển");
			string password = CheckAndGetInput(passwordInput, "Bạn chưa nhập mật khẩu giao dịch");
			string description = CheckAndGetInput(descriptionInput, "Bạn chưa nhập nội dung chuyển");
			// A non-numeric or over-int amount throws here, before the request is made, and lands
			// in the catch.
			amountSend = int.Parse(amount);
			errorLabel.Value.SetActive(false);
			service = "TransferStar";
			WWWForm form = new WWWForm();
			form.AddField("sessionId", gameState.userInfo.token);
			form.AddField("toUser", account);
			form.AddField("password2", password);
			form.AddField("amount", amount);
			form.AddField("note", description);
			web = new WWW(ws + service, form);
		}
		catch
		{
			base.Fsm.Event(failEvent);
			Finish();
		}
	}

	protected string CheckAndGetInput(FsmGameObject input, string message)
	{
		string value = input.Value.GetComponent<UIInput>().value;
		if (value.Equals(string.Empty))
		{
			errorLabel.Value.GetComponent<UILabel>().text = message;
			errorLabel.Value.SetActive(true);
			throw new UnityException();
		}
		return value;
	}

	protected override void ProcessIOError(string error)
	{
		SDKMessageBox.ShowNotification(error);
		base.Fsm.Event(failEvent);
	}

	protected override void ProcessErrorResult(int code, string message)
	{
		SDKMessageBox.ShowNotification(message);
		base.Fsm.Event(failEvent);
	}

	protected override void ProcessEmptyResult()
	{
		base.Fsm.Event(failEvent);
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		errorLabel.Value.SetActive(false);
		long chips = gameState.userInfo.chips;
		// Computed locally from the cached balance, not from the reply: chips 10000 and amountSend
		// 1500 give 8500.
		long chipsLeft = chips - amountSend;
		string toUserId = result["toUserId"].ToString();
		DeltaDNAManager.PlayerTrade(amountSend, chipsLeft, toUserId);
		// The notification goes to callbackFsm rather than to this action's own FSM.
		SDKMessageBox.ShowNotification("Chuyển sao thành công.", callbackFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
		base.Fsm.Event(successEvent);
	}
}

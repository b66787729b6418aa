/*
 * Completes an OTP-verified star transfer with no transaction password. OnEnter checks the code,
 * recipient, amount and note, stores the amount, and posts sessionId, serviceId, toUser, amount,
 * note and otpCode to TransferStar2. The base OnUpdate polls the request and calls the overrides
 * below; errors show a notification and fire failEvent. On success the expected remaining balance
 * and the recipient id are reported, a notification is sent to callbackFsm's FSM, and successEvent
 * fires.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSConfirmSendStar2 : SDKWSBase
{
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject otpInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject accountInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject numberInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject descriptionInput;

	[CheckForComponent(typeof(UILabel))]
	[RequiredField]
	public FsmGameObject errorLabel;

	[RequiredField]
	public FsmEvent successEvent;

	[RequiredField]
	public FsmEvent failEvent;

	[RequiredField]
	public FsmGameObject callbackFsm;

	private int amountSend;

	public override void OnEnter()
	{
		try
		{
			// Only the OTP is trimmed; it is checked first, so its message is the one shown even
			// when other fields are empty too.
			string otp = CheckAndGetInput(otpInput, "Bạn chưa nhập mã xác thực").Trim();
			string account = CheckAndGetInput(accountInput, "Bạn chưa nhập tài khoản người nhận");
			string amount = CheckAndGetInput(numberInput, "Bạn chưa nhập số sao chuyển");
			string description = CheckAndGetInput(descriptionInput, "Bạn chưa nhập nội dung chuyển");
			// Parsed before any request is built, so a bad amount fails without contacting the
			// server.
			amountSend = int.Parse(amount);
			errorLabel.Value.SetActive(false);
			service = "TransferStar2";
			WWWForm form = new WWWForm();
			form.AddField("sessionId", gameState.userInfo.token);
			form.AddField("serviceId", gameState.serviceId);
			form.AddField("toUser", account);
			form.AddField("amount", amount);
			form.AddField("note", description);
			form.AddField("otpCode", otp);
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
		// Example: chips 5000 and amountSend 2000 give chipsLeft 3000; the cached balance is not
		// updated here.
		long chipsLeft = chips - amountSend;
		string toUserId = result["toUserId"].ToString();
		DeltaDNAManager.PlayerTrade(amountSend, chipsLeft, toUserId);
		SDKMessageBox.ShowNotification("Chuyển sao thành công.", callbackFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
		base.Fsm.Event(successEvent);
	}
}

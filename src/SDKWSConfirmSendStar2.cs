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
			string text = CheckAndGetInput(otpInput, "Bạn chưa nhập mã xác thực").Trim();
			string text2 = CheckAndGetInput(accountInput, "Bạn chưa nhập tài khoản người nhận");
			string text3 = CheckAndGetInput(numberInput, "Bạn chưa nhập số sao chuyển");
			string text4 = CheckAndGetInput(descriptionInput, "Bạn chưa nhập nội dung chuyển");
			amountSend = int.Parse(text3);
			errorLabel.Value.SetActive(false);
			service = "TransferStar2";
			WWWForm wWWForm = new WWWForm();
			wWWForm.AddField("sessionId", gameState.userInfo.token);
			wWWForm.AddField("serviceId", gameState.serviceId);
			wWWForm.AddField("toUser", text2);
			wWWForm.AddField("amount", text3);
			wWWForm.AddField("note", text4);
			wWWForm.AddField("otpCode", text);
			web = new WWW(ws + service, wWWForm);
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
		long num = chips - amountSend;
		string text = result["toUserId"].ToString();
		DeltaDNAManager.PlayerTrade(amountSend, num, text);
		SDKMessageBox.ShowNotification("Chuyển sao thành công.", callbackFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
		base.Fsm.Event(successEvent);
	}
}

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

	private int amountSend;

	public override void OnEnter()
	{
		try
		{
			string text = CheckAndGetInput(accountInput, "Bạn chưa nhập tài khoản người nhận");
			string text2 = CheckAndGetInput(numberInput, "Bạn chưa nhập số sao chuyển");
			string text3 = CheckAndGetInput(passwordInput, "Bạn chưa nhập mật khẩu giao dịch");
			string text4 = CheckAndGetInput(descriptionInput, "Bạn chưa nhập nội dung chuyển");
			amountSend = int.Parse(text2);
			errorLabel.Value.SetActive(false);
			service = "TransferStar";
			WWWForm wWWForm = new WWWForm();
			wWWForm.AddField("sessionId", gameState.userInfo.token);
			wWWForm.AddField("toUser", text);
			wWWForm.AddField("password2", text3);
			wWWForm.AddField("amount", text2);
			wWWForm.AddField("note", text4);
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

/*
 * Runs the same check-then-prepare flow as the password-based send-star request, but without a
 * transaction password. It checks recipient, amount and note, then posts sessionId, serviceId,
 * toUser and amount to PrepareTransferStar2. OnEnter builds the POST itself and leaves polling to
 * the base OnUpdate, whose dispatch lands in the Process overrides here. Success copies the
 * server's amount and fee into labels and saves the amount in PlayerPrefs; transport and server
 * errors show a notification and fire failEvent.
 */
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;
using UnityEngine;

public class SDKWSAwardRequestSendStar2 : SDKWSBase
{
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject accountInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject numberInput;

	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject descriptionInput;

	public UILabel accountLabel;

	public UILabel numberLabel;

	public UILabel descriptionLabel;

	public UILabel realStar;

	public UILabel fee;

	public GameObject ObjRequest;

	public GameObject ObjConfirm;

	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject errorLabel;

	[RequiredField]
	public FsmEvent successEvent;

	[RequiredField]
	public FsmEvent failEvent;

	public override void OnEnter()
	{
		try
		{
			string account = CheckAndGetInput(accountInput, "Bạn chưa nhập tài khoản người nhận");
			string amount = CheckAndGetInput(numberInput, "Bạn chưa nhập số sao chuyển");
			string description = CheckAndGetInput(descriptionInput, "Bạn chưa nhập nội dung chuyển");
			// Hides any message left from an earlier failed attempt once all three fields pass.
			errorLabel.Value.SetActive(false);
			service = "PrepareTransferStar2";
			WWWForm form = new WWWForm();
			form.AddField("sessionId", gameState.userInfo.token);
			form.AddField("serviceId", gameState.serviceId);
			form.AddField("toUser", account);
			form.AddField("amount", amount);
			web = new WWW(ws + service, form);
			accountLabel.text = account;
			// The note is only displayed and is not added to the form; long.Parse on a non-numeric
			// amount throws into the catch below.
			realStar.text = GameState.FormatLong(long.Parse(amount));
			descriptionLabel.text = description;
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
		// Uses the amount echoed by the server, not the typed one, for both the stored value and
		// the label.
		PlayerPrefs.SetInt("@SendStarAmount", int.Parse(result["amount"].ToString()));
		numberLabel.text = GameState.FormatLong(long.Parse(result["amount"].ToString()));
		fee.text = GameState.FormatLong(long.Parse(result["fee"].ToString()));
		base.Fsm.Event(successEvent);
		Finish();
	}
}

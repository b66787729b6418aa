/*
 * Charges a prepaid card to the player's account. OnEnter checks the trimmed serial and PIN,
 * encodes the service id, session token, selected card name, PIN and serial into the URL path, and
 * lets the base OnEnter send it as a GET. Unlike the form-based actions, this request depends on
 * service being set before base.OnEnter runs. The base OnUpdate routes the reply. A success
 * reports the charge through PlayerCharge and reuses errorLabel, recolored with successColor, as
 * the success message.
 */
using System.Collections;
using HutongGames.PlayMaker;

public class SDKWSChargeCard : SDKWSBase
{
	[RequiredField]
	public FsmString selectedCard;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject serialInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject pinInput;

	[CheckForComponent(typeof(UILabel))]
	[RequiredField]
	public FsmGameObject errorLabel;

	[RequiredField]
	public FsmColor errorColor;

	[RequiredField]
	public FsmColor successColor;

	public FsmEvent successEvent;

	public FsmEvent failEvent;

	public override void OnEnter()
	{
		string serial = serialInput.Value.GetComponent<UIInput>().value.Trim();
		// An empty serial stops here without the PIN being read; the label is set to errorColor
		// because the same label also shows success in another color.
		if (serial.Equals(string.Empty))
		{
			errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa nhập số serial của thẻ";
			errorLabel.Value.GetComponent<UILabel>().color = errorColor.Value;
			errorLabel.Value.SetActive(true);
			if (failEvent != null)
			{
				base.Fsm.Event(failEvent);
			}
			Finish();
		}
		else
		{
			string pin = pinInput.Value.GetComponent<UIInput>().value.Trim();
			if (pin.Equals(string.Empty))
			{
				errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa nhập mật mã của thẻ";
				errorLabel.Value.GetComponent<UILabel>().color = errorColor.Value;
				errorLabel.Value.SetActive(true);
				if (failEvent != null)
				{
					base.Fsm.Event(failEvent);
				}
				Finish();
			}
			else
			{
				errorLabel.Value.SetActive(false);
				// Example: card "viettel", PIN "123" and serial "456" give
				// CardCharging/{serviceId}/{token}/viettel/123/456/0, with the trailing 0 fixed.
				service = "CardCharging/" + gameState.serviceId + "/" + gameState.userInfo.token + "/" + selectedCard.Value + "/" + pin + "/" + serial + "/0";
				base.OnEnter();
			}
		}
	}

	protected override void ProcessIOError(string error)
	{
		errorLabel.Value.GetComponent<UILabel>().text = error;
		errorLabel.Value.GetComponent<UILabel>().color = errorColor.Value;
		errorLabel.Value.SetActive(true);
		if (failEvent != null)
		{
			base.Fsm.Event(failEvent);
		}
	}

	protected override void ProcessErrorResult(int code, string message)
	{
		errorLabel.Value.GetComponent<UILabel>().text = message;
		errorLabel.Value.GetComponent<UILabel>().color = errorColor.Value;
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
		int cardValue = int.Parse(result["value"].ToString());
		// The server's coin count is scaled by 1000, so coin 50 adds 50000 to the current chips;
		// newChips only feeds the report, and userInfo.chips is not changed here.
		long newChips = gameState.userInfo.chips + long.Parse(result["coin"].ToString()) * 1000;
		// A card name outside these six skips the report but still shows the success message and
		// fires successEvent.
		switch (selectedCard.Value)
		{
		case "vinaphone":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.VINA, cardValue, int.Parse(result["coin"].ToString()) * 1000, newChips);
			break;
		case "mobifone":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.MOBI, cardValue, int.Parse(result["coin"].ToString()) * 1000, newChips);
			break;
		case "viettel":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.VT, cardValue, int.Parse(result["coin"].ToString()) * 1000, newChips);
			break;
		case "vcoin":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.VCOIN, cardValue, int.Parse(result["coin"].ToString()) * 1000, newChips);
			break;
		case "gate":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.GATE, cardValue, int.Parse(result["coin"].ToString()) * 1000, newChips);
			break;
		case "bit":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.BIT, cardValue, int.Parse(result["coin"].ToString()) * 1000, newChips);
			break;
		}
		errorLabel.Value.GetComponent<UILabel>().text = "Bạn đã nạp thẻ thành công!";
		errorLabel.Value.GetComponent<UILabel>().color = successColor.Value;
		errorLabel.Value.SetActive(true);
		if (successEvent != null)
		{
			base.Fsm.Event(successEvent);
		}
	}
}

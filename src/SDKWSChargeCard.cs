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
		string value = serialInput.Value.GetComponent<UIInput>().value.Trim();
		if (value.Equals(string.Empty))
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
			string value2 = pinInput.Value.GetComponent<UIInput>().value.Trim();
			if (value2.Equals(string.Empty))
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
				service = "CardCharging/" + gameState.serviceId + "/" + gameState.userInfo.token + "/" + selectedCard.Value + "/" + value2 + "/" + value + "/0";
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
		int num = int.Parse(result["value"].ToString());
		long num2 = gameState.userInfo.chips + long.Parse(result["coin"].ToString()) * 1000;
		switch (selectedCard.Value)
		{
		case "vinaphone":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.VINA, num, int.Parse(result["coin"].ToString()) * 1000, num2);
			break;
		case "mobifone":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.MOBI, num, int.Parse(result["coin"].ToString()) * 1000, num2);
			break;
		case "viettel":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.VT, num, int.Parse(result["coin"].ToString()) * 1000, num2);
			break;
		case "vcoin":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.VCOIN, num, int.Parse(result["coin"].ToString()) * 1000, num2);
			break;
		case "gate":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.GATE, num, int.Parse(result["coin"].ToString()) * 1000, num2);
			break;
		case "bit":
			DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.BIT, num, int.Parse(result["coin"].ToString()) * 1000, num2);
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

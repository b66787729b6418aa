/*
 * Checks that a card type (event string data) and a face value (event int data) are chosen. It
 * shows an error and raises failEvent if either is missing; otherwise it hides the error and
 * raises successEvent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKAwardConfirmRequestCard : FsmStateAction
{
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
			var card = Fsm.EventData.StringData.Trim();
			if (card == string.Empty)
			{
				errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa chọn loại thẻ cào";
				errorLabel.Value.SetActive(true);

				// Throwing jumps to the catch, which also takes any other exception, such as a
				// null string. The catch raises failEvent and finishes; the success path does not
				// call Finish.
				throw new UnityException();
			}

			var money = Fsm.EventData.IntData;
			if (money == 0)
			{
				errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa chọn mệnh giá thẻ";
				errorLabel.Value.SetActive(true);
				
				throw new UnityException();
			}

			errorLabel.Value.SetActive(false);

			Fsm.Event(successEvent);
		}
		catch
		{
			Fsm.Event(failEvent);

			Finish();
		}
	}
}

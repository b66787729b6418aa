/*
 * Clears the chosen card type and amount, then labels each money button from the awardCRates
 * preference, read as comma-separated amount=value pairs.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class SDKAwardInitCardScreen : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UIButton))]
	public FsmGameObject[] moneyButtons;

	public override void OnEnter()
	{
		base.OnEnter();

		Fsm.EventData.StringData = string.Empty;
		Fsm.EventData.IntData = 0;

		var rates = PlayerPrefs.GetString("awardCRates").Split(',');
		// Only min(buttons, pairs) buttons are labelled. An empty preference gives one empty pair,
		// on which long.Parse throws FormatException.
		for (int i = 0; i < moneyButtons.Length; ++i)
		{
			if (i >= rates.Length)
				break;

			var info = rates[i].Split('=');
			var text = GameState.FormatLong(long.Parse(info[0])) + " VNĐ = " + GameState.FormatLong(long.Parse(info[1]));

			moneyButtons[i].Value.transform.Find("Label").GetComponent<UILabel>().text = text;
		}

		Finish();
	}
}

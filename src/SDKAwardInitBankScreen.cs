/*
 * Clears the chosen amount and labels each level button from the awardBRates preference, read as
 * comma-separated amount=value pairs.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class SDKAwardInitBankScreen : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UIButton))]
	public FsmGameObject[] levelButtons;

	public override void OnEnter()
	{
		base.OnEnter();

		Fsm.EventData.IntData = 0;

		var rates = PlayerPrefs.GetString("awardBRates").Split(',');
		// Buttons beyond the last pair keep their labels; a non-numeric part makes long.Parse
		// throw.
		for (int i = 0; i < levelButtons.Length; ++i)
		{
			if (i >= rates.Length)
				break;

			var info = rates[i].Split('=');
			var text = GameState.FormatLong(long.Parse(info[0])) + " VNĐ = " + GameState.FormatLong(long.Parse(info[1]));

			levelButtons[i].Value.transform.Find("Label").GetComponent<UILabel>().text = text;
		}

		Finish();
	}
}

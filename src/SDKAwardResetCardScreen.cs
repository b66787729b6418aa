/*
 * Resets the card award form. It clears the chosen card type and amount and returns the
 * highlighted button in each group to its normal colour.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKAwardResetCardScreen : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UIButton))]
	public FsmGameObject[] cardButtons;

	[RequiredField]
	[CheckForComponent(typeof(UIButton))]
	public FsmGameObject[] moneyButtons;
	
	public override void OnEnter()
	{
		base.OnEnter();

		Fsm.EventData.IntData = 0;
		Fsm.EventData.StringData = string.Empty;
		
		ResetColor(cardButtons);
		ResetColor(moneyButtons);

		Finish();
	}
	
	/// <summary>
	/// Finds the first button whose default colour equals its pressed colour and copies a
	/// neighbour's default onto it: the previous button, or button 1 for index 0. Needs two or more
	/// buttons.
	/// </summary>
	protected void ResetColor(FsmGameObject[] buttons)
	{
		for (int i = 0; i < buttons.Length; ++i)
		{
			UIButton button = buttons[i].Value.GetComponent<UIButton>();
			if ( button.pressed == button.defaultColor)
			{
				int neighbour = (i > 0 ? (i-1) : (i+1));

				button.defaultColor = buttons[neighbour].Value.GetComponent<UIButton>().defaultColor;
				button.UpdateColor(button.isEnabled);

				break;
			}
		}
	}
}

/*
 * Resets the bank award form. It clears the chosen level, returns the highlighted level button to
 * the normal colour, and empties every input and the error label. A button counts as highlighted
 * when its default colour equals its pressed colour, as SDKAwardChooseItem leaves it.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class SDKAwardResetBankScreen : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UIButton))]
	public FsmGameObject[] levelButtons;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject phoneNumberInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject bankNameInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject accountNumberInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject accountNameInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject bankBranchInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject bankProvinceInput;

	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject errorLabel;

	public override void OnEnter()
	{
		base.OnEnter();

		Fsm.EventData.IntData = 0;

		// Only the first highlighted button is restored, since the loop stops there.
		for (int i = 0; i < levelButtons.Length; ++i)
		{
			UIButton button = levelButtons[i].Value.GetComponent<UIButton>();
			if ( button.pressed == button.defaultColor)
			{
				// The normal colour is copied from a neighbour: button 0 takes button 1's, any
				// other takes the previous one's. This needs at least two buttons.
				int neighbour = (i > 0 ? (i-1) : (i+1));

				button.defaultColor = levelButtons[neighbour].Value.GetComponent<UIButton>().defaultColor;
				button.UpdateColor(button.isEnabled);

				break;
			}
		}
		
		phoneNumberInput.Value.GetComponent<UIInput>().value = string.Empty;
		bankNameInput.Value.GetComponent<UIInput>().value = string.Empty;
		accountNumberInput.Value.GetComponent<UIInput>().value = string.Empty;
		accountNameInput.Value.GetComponent<UIInput>().value = string.Empty;
		bankBranchInput.Value.GetComponent<UIInput>().value = string.Empty;
		bankProvinceInput.Value.GetComponent<UIInput>().value = string.Empty;
		errorLabel.Value.GetComponent<UILabel>().text = string.Empty;
		// The error label is emptied and hidden so no message from the last attempt stays on
		// screen.
		errorLabel.Value.SetActive(false);

		Finish();
	}
}

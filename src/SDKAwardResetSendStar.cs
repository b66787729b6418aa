/*
 * Clears the send form: it empties the account, number and description inputs, the preview labels,
 * the real-amount and fee labels and the error labels, and hides the error labels.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class SDKAwardResetSendStar : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject accountInput;

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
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
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject errorLabel2;

	public UILabel accountLabel;
	public UILabel numberLabel;
	public UILabel descriptionLabel;

	public UILabel realStar;
	public UILabel fee;

	public override void OnEnter()
	{
		base.OnEnter();

		// passwordInput is not cleared here, so its text remains across resets.
		accountInput.Value.GetComponent<UIInput>().value = string.Empty;
		numberInput.Value.GetComponent<UIInput>().value = string.Empty;
		descriptionInput.Value.GetComponent<UIInput>().value = string.Empty;
		errorLabel.Value.GetComponent<UILabel>().text = string.Empty;
		errorLabel.Value.SetActive(false);
		// errorLabel2 is not a required field.
		if (errorLabel2.Value != null)
		{
			errorLabel2.Value.GetComponent<UILabel>().text = string.Empty;
			errorLabel2.Value.SetActive(false);
		}

		// These plain UILabel fields are not marked required, yet they are used without a null
		// check, so each must be assigned.
		accountLabel.text = string.Empty;
		numberLabel.text = string.Empty;
		descriptionLabel.text = string.Empty;

		realStar.text = string.Empty;
		fee.text = string.Empty;

		Finish();
	}
}

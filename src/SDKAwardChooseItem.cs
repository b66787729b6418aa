/*
 * Highlights the selected button by making its pressed colour its idle colour, and gives every
 * unselected button the normal colour back.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKAwardChooseItem : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UIButton))]
	public FsmGameObject selected;

	[RequiredField]
	[CheckForComponent(typeof(UIButton))]
	public FsmGameObject[] unselected;

	protected Color normalColor;
	protected Color selectedColor;

	/// <summary>
	/// Both colours are read once, before any change, so the selected button's original default
	/// colour serves as the normal colour for all buttons.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		normalColor = selected.Value.GetComponent<UIButton>().defaultColor;
		selectedColor = selected.Value.GetComponent<UIButton>().pressed;
	}

	public override void OnEnter()
	{
		base.OnEnter();

		UIButton button = selected.Value.GetComponent<UIButton>();
		// The reset actions later find this button because its default colour equals its pressed
		// colour.
		button.defaultColor = selectedColor;
		button.UpdateColor(button.isEnabled);

		foreach (FsmGameObject obj in unselected)
		{
			button = obj.Value.GetComponent<UIButton>();
			button.defaultColor = normalColor;
			button.UpdateColor(button.isEnabled);
		}

		Finish();
	}
}

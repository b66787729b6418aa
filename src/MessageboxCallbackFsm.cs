/*
 * Hides the message box after a button press. When a callback FSM is stored, it first sends that
 * FSM the accept or decline event chosen by pressedButton.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class MessageboxCallbackFsm : MessageBoxBase
{
	/// <summary>
	/// Values reuse the layout codes, so DeclineButton equals BUTTON_ACCEPT_DECLINE.
	/// </summary>
	public enum PressedButton : int
	{
		AcceptButton	= MessageBoxBase.BUTTON_ACCEPT,
		DeclineButton	= MessageBoxBase.BUTTON_ACCEPT_DECLINE
	}
	
	[RequiredField]
	public PressedButton pressedButton;

	[RequiredField]
	public FsmGameObject box;
	
	public override void OnEnter()
	{
		base.OnEnter();

		if (ReferenceEquals(callbackFsm, null) == false)
		{
			switch (pressedButton)
			{
				case PressedButton.AcceptButton:
					callbackFsm.Event("MESSAGEBOX / Accept");
					break;
					
				case PressedButton.DeclineButton:
					callbackFsm.Event("MESSAGEBOX / Decline");
					break;
			}
		}

		box.Value.SetActive(false);
		
		Finish();
	}
}

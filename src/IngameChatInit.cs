/*
 * Locks chat when the player has fewer than 100 chips. It disables the input, detaches its label,
 * writes a not-enough-stars message into the chat text and disables the send button; otherwise
 * nothing changes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameChatInit : ActionBase
{

	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject chatInput;
	
	[RequiredField]
	[CheckForComponent(typeof(UIButton))]
	public FsmGameObject sendButton;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		if (gameState.userInfo.chips < 100)
		{
			chatInput.Value.GetComponent<UIInput>().enabled = false;
			chatInput.Value.GetComponent<UIInput>().label = null;
			chatInput.Value.transform.Find("Chat Text").GetComponent<UILabel>().text = "Bạn không có đủ sao";
			sendButton.Value.GetComponent<UIButton>().isEnabled = false;
		}
		
		Finish();
	}
}

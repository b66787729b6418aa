/*
 * Fills the message box from the shared static fields and shows its Box child. It enables only the
 * button group whose code matches the stored layout.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class MessageboxShowMessage : MessageBoxBase
{
	public FsmGameObject titleText;
	[RequiredField]
	public FsmGameObject messageText;
	[RequiredField]
	public FsmGameObject acceptButton;
	[RequiredField]
	public FsmGameObject acceptDeclineButton;

	public override void OnEnter()
	{
		base.OnEnter();

		// The title object is optional, so a box without one still shows its message.
		if (titleText.Value != null)
		    titleText.Value.GetComponent<UILabel>().text = messageTitle;
		messageText.Value.GetComponent<UILabel>().text = messageContent;
		acceptButton.Value.SetActive(buttons == BUTTON_ACCEPT);
		acceptDeclineButton.Value.SetActive(buttons == BUTTON_ACCEPT_DECLINE);

		// Show message box
		Owner.transform.Find("Box").gameObject.SetActive(true);

		Finish();
	}
}

/*
 * Writes the unread message count into a label: empty for zero, the number below 100, and "99*"
 * from 100 up, so 42 shows "42".
 */
using UnityEngine;

using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class SettingsUpdateNewMessages : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject newMessageLabel;

	public override void OnEnter()
	{
		base.OnEnter();

		// Update new message label
		newMessageLabel.Value.GetComponent<UILabel>().text =
			WSCheckNewUserMessages.newMessages == 0 ? string.Empty
			: (WSCheckNewUserMessages.newMessages < 100 ? WSCheckNewUserMessages.newMessages.ToString() : "99*");
		Finish();
	}
}

/*
 * Stores the label's trade id, without its first character, in the event string data.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKAwardSetIdViewTradeDetail : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public UILabel lbId;

	public override void OnEnter()
	{
		base.OnEnter();

		Fsm.EventData.StringData = lbId.text.Remove(0, 1);

		Finish();
	}
}

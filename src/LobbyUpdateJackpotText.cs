/*
 * Tweens the owner's number label to the jackpot of the room at roomId.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class LobbyUpdateJackpotText : ActionBase
{
	[RequiredField]
	public FsmInt roomId;

	protected RoomInfo roomInfo;
	protected UILabelIncrement jackpot;

	public override void OnEnter()
	{
		base.OnEnter();

		// Room and label are cached on first entry, so a later change to roomId is ignored.
		if (jackpot == null)
		{
			roomInfo = gameState.roomInfo[roomId.Value];
			jackpot = Owner.GetComponent<UILabelIncrement>();
		}

		jackpot.TweenValue(roomInfo.jackpot);

		Finish();
	}
}

/*
 * Tweens the owner's number label from zero up to the user's chip count.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class LobbyUpdateChipsText : ActionBase
{
	public override void OnEnter()
	{
		base.OnEnter();

		Owner.GetComponent<UILabelIncrement>().TweenValue(0, gameState.userInfo.chips);

		Finish();
	}
}

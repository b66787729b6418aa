/*
 * Sets the paytable background from the room's bonus texture and fires `isDone`, or fires `isFail`
 * if that texture is null.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class PaytableInitScreenTDK : ActionBase
{
	[RequiredField]
	public UITexture Background;

	public FsmEvent isDone;

	public FsmEvent isFail;

	public override void OnEnter()
	{
		base.OnEnter ();
		// Room 0 uses texture index 5. Any other room uses `roomId - 1`, so room 3 reads index 2.
		if (gameState.roomId == 0)
		{
			if (gameState.BonusTextures [5] == null)
				Fsm.Event (isFail);
			else {
				Background.mainTexture = gameState.BonusTextures [5];
				Fsm.Event (isDone);
			}
		}
		else
		{
			if (gameState.BonusTextures [gameState.roomId - 1] == null)
				Fsm.Event (isFail);
			else {
				Background.mainTexture = gameState.BonusTextures [gameState.roomId - 1];
				Fsm.Event (isDone);
			}
		}
		
		Finish ();
	}
}

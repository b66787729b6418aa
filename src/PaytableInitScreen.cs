/*
 * Sets the paytable background to the current room's bonus texture and raises isDone, or raises
 * isFail when that texture is missing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class PaytableInitScreen : ActionBase
{
	[RequiredField]
	public UITexture Background;
	public FsmEvent isDone;
	public FsmEvent isFail;

	public override void OnEnter()
	{
		base.OnEnter();

		// Room 0 uses index 2 and room n uses index n-1, so rooms 0 and 3 share a texture.
		if (gameState.roomId == 0)
		{
			if (gameState.BonusTextures[2] == null)
			{
				Fsm.Event(isFail);
			}
			else
			{
				Background.mainTexture = gameState.BonusTextures[2];

				Fsm.Event(isDone);
			}
		}
		else
		{
			if (gameState.BonusTextures[gameState.roomId - 1] == null)
			{
				Fsm.Event(isFail);
			}
			else
			{
				Background.mainTexture = gameState.BonusTextures[gameState.roomId - 1];

				Fsm.Event(isDone);
			}
		}

		Finish();
	}
}

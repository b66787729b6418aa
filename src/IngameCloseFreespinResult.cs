/*
 * Zeroes both free spin counters, so IngameCheckSpinResult will not reopen the result screen, then
 * sends the continue event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameCloseFreespinResult : ActionBase {
	[RequiredField]
	public FsmEventTarget continueTarget;
	
	[RequiredField]
	public FsmEvent continueEvent;

	public override void OnEnter ()
	{
		base.OnEnter ();

		freeSpinEarned = 0;
		freeSpinDone = 0;
		
		Fsm.Event(continueTarget, continueEvent);
		
		Finish ();
	}
}

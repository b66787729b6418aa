using UnityEngine;
using HutongGames.PlayMaker;

public class BetlinesInitScreen12 : BetlinesActionBase {
	[RequiredField]
	public FsmEventTarget successTarget;
	[RequiredField]
	public FsmEvent successEvent;
	
	public override void OnEnter ()
	{
		base.OnEnter();
		
		// Kept across entries; 15 slots, one per payline.
		if(choosedLines == null)
		{
			choosedLines = new bool[15];
		}
		
		for (int i = 0; i < gameState.betLines.Count; i++) {
			// Bet lines are 1-based, so line 1 maps to index 0.
			choosedLines[int.Parse(gameState.betLines[i].ToString())-1] = true;			
		}
		
		Fsm.Event(successTarget, successEvent);
		
		Finish();
	}
}

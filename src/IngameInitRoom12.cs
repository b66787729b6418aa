/*
 * Caches the PlayMaker Fsm of each of the fifteen slot objects in the shared hilightSlotFsms
 * array. IngameHilightLine12 sends Hilight and Stop Hilight events to these.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameInitRoom12 : IngameHilightBase
{
	[RequiredField]
	public FsmGameObject[] slots;
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		
		// Init hilight
		if(hilightSlotFsms == null)
		{
			hilightSlotFsms = new Fsm[15];
		}
		for (int i = 0; i < 15; i++) {
			hilightSlotFsms[i] = slots[i].Value.GetComponent<PlayMakerFSM>().Fsm;
		}
		
		int iconPrefix = 0;
		if(gameState.roomId == 4)
		{
			iconPrefix = 1;
		}
		else if(gameState.roomId == 5)
		{
			iconPrefix = 2;
		}
		else if(gameState.roomId == 6)
		{
			iconPrefix = 3;
		}
		
		Finish();
	}
}

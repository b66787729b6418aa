/*
 * Sends the configured event name to the FSM that GolddiggingShowHole stored in luckyHoleFsm for a
 * luck item.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class GolddiggingUpdateLuck : GolddiggingActionBase {

		[RequiredField]
		public FsmString updateEvent = "GOLD DIGGING / Update Luck";

		public override void OnEnter ()
		{
				base.OnEnter ();

				luckyHoleFsm.Event(updateEvent.Value);
				
				Finish();
		}
}

/*
 * Sends deadEvent when the shared currentHp is zero or below, otherwise sends liveEvent, then
 * finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class KillBossCheckHPBoss3Q : KillBossActionBase {

	public FsmEvent deadEvent;
	public FsmEvent liveEvent;

	public override void OnEnter ()
	{
		base.OnEnter ();

		if (currentHp <= 0) {
			Fsm.Event (deadEvent);
		}else{
			Fsm.Event (liveEvent);
		}

		Finish ();
	}

}

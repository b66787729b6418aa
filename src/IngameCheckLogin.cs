/*
 * When not logged in, shows a login confirmation whose answer goes to the FSM on callbackFsm;
 * otherwise sends loggedInEvent. It finishes either way.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameCheckLogin : ActionBase
{
	[RequiredField]
	public FsmGameObject callbackFsm;
	
	[RequiredField]
	public FsmEvent loggedInEvent;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		if (!gameState.isLoggedIn)
		{
			MessageBox.ShowConfirmation(
				"Bạn chưa đăng nhập vào game. Đăng nhập bây giờ?",
                callbackFsm.Value.GetComponent<PlayMakerFSM>().Fsm
			);	
		}
		else
		{
			Fsm.Event(loggedInEvent);
		}
		
		Finish();
	}
}

/*
 * After a spin, opens the bonus sub-screen if the result carries bonus data, or starts the next
 * auto-spin when the player can pay for it.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameCheckSpinResult12 : ActionBase {
	[RequiredField]
	public FsmEventTarget spinTarget;
	[RequiredField]
	public FsmEvent spinEvent;	
	
	[RequiredField]
	public FsmString bonusGameScreen = "12 BonusGame - Gold Digging";
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		gameState.isSpinning = false;
		if(gameState.spinResult.bonusGameInfo != null)
		{
			// The bonus flag is raised before the sub-screen request is broadcast, with the screen
			// name in the event data.
			GolddiggingActionBase.isRunning = true;
			Fsm.EventData.StringData = bonusGameScreen.Value;
			Fsm.BroadcastEvent("MACHINE / Create Sub-Screen", false);
		}
		else if(gameState.isAutoSpin)
		{
			// For example, bet 100 on 15 lines needs at least 1500 chips; below that a notice
			// shows and no spin is sent.
			if(gameState.userInfo.chips < gameState.roomInfo[gameState.roomId].bet * gameState.betLines.Count){
				MessageBox.ShowNotification("Bạn không có đủ sao để quay. Hãy nạp thêm sao để chơi game.");
				Finish();
				return;
			}
			Fsm.Event(spinTarget, spinEvent);
		}
		else
		{
			Finish();
		}
	}
}

/*
 * Decides what follows a finished spin after clearing the spinning flag. The checks run in
 * priority order: a bonus game, then won free spins, then finished free spins, then auto spin or
 * remaining free spins. Branches that open a screen or send a spin event leave the action
 * unfinished.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameCheckSpinResult : ActionBase
{
	[RequiredField]
	public FsmEventTarget spinTarget;
	
	[RequiredField]
	public FsmEvent spinEvent;
	
	[RequiredField]
	public FsmGameObject freeSpinScreen;
	
	[RequiredField]
	public FsmString bonusGameScreen = "BonusGame - Gold Digging";
	
	[RequiredField]
	public FsmString freeSpinResult = "InGame - FreeSpinResult";
	
	public override void OnEnter()
	{
		base.OnEnter();
		gameState.isSpinning = false;

		if (gameState.spinResult.bonusGameInfo != null)
		{
			GolddiggingActionBase.isRunning = true;

			Fsm.EventData.StringData = bonusGameScreen.Value;
			Fsm.BroadcastEvent("MACHINE / Create Sub-Screen");
		}
		else if (gameState.spinResult.freeSpins > 0) {
				freeSpinScreen.Value.SetActive (true);
		}
		else if (freeSpinDone > 0 && gameState.userInfo.freeSpins == 0) {
            Fsm.EventData.StringData = freeSpinResult.Value;
            Fsm.BroadcastEvent("MACHINE / Create Sub-Screen");
		}		
		else if (gameState.isAutoSpin)
		{
			// Free spins are used before chips, so no chip check applies to them.
			if (gameState.userInfo.freeSpins > 0) {
				Fsm.Event(spinTarget, spinEvent);
			}
			else {
				if (gameState.userInfo.chips < gameState.roomInfo[gameState.roomId].bet * gameState.betLines.Count)
				{
					MessageBox.ShowNotification("Bạn không có đủ sao để quay. Hãy nạp thêm sao để chơi game.");
					Finish();
				}
				else {
					Fsm.Event(spinTarget, spinEvent);
				}
			}
		}
		else if (gameState.userInfo.freeSpins > 0) {	
			Fsm.Event(spinTarget, spinEvent);
		}
		else {
			Finish();
		}
	}
}

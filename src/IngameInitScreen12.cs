/*
 * Resets the in-game screen on entry: clears the bonus flag and the chosen lines, and shows the
 * free-spin counter if spins remain. It also zeroes the win label, re-enables the charge button
 * and its FSM, and hides and disables double-down.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameInitScreen12 : IngameActionBase {
	
	[RequiredField]
	public FsmGameObject freeSpinRemain;
	
	[RequiredField]
	public FsmGameObject winChip;
		
	[RequiredField]
	public FsmGameObject chargeButton;

	[RequiredField]
	public GameObject doubleDownTextObj;
	
	[RequiredField]
	public UIButton doubleDown;
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		DoInitScreen();
		Finish();
	}
	
	protected void DoInitScreen()
	{
		// Hack for GoldDigging
		GolddiggingActionBase.isRunning = false;
		
		// Init the betlines
		BetlinesActionBase.choosedLines = null;
	
		if(gameState.userInfo.freeSpins > 0)
		{
			freeSpinRemain.Value.SetActive(true);
		}
		
		winChip.Value.GetComponent<UILabel>().text = "0";
		chargeButton.Value.GetComponent<UIButton>().isEnabled = true;
		chargeButton.Value.GetComponent<PlayMakerFSM>().enabled = true;
		doubleDownTextObj.SetActive(false);
		doubleDown.isEnabled = false;
	}
}

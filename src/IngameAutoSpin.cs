/*
 * Toggles auto spin from the owner button. It refuses to start when chips cannot cover one spin,
 * then flips the shared auto-spin flag and swaps the button sprites between the stop and start
 * looks. When starting, it disables the button and sends the spin event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameAutoSpin : ActionBase
{
	[RequiredField]
	public FsmEventTarget eventTarget;

	[RequiredField]
	public FsmEvent eventName;

	public override void OnEnter()
	{
		base.OnEnter();

        // The cost of a spin is the room bet times the number of bet lines; stopping auto spin costs nothing.
        if (!gameState.isAutoSpin && gameState.userInfo.chips < gameState.roomInfo[gameState.roomId].bet * gameState.betLines.Count)
        {
            // With a bet of 100 on 20 lines, 2000 chips are needed, so 1999 shows this notice and
            // leaves auto spin off.
            MessageBox.ShowNotification("Bạn không có đủ sao để quay. Hãy nạp thêm sao để chơi game.");
            Finish();
            return;
        }
		
		gameState.isAutoSpin = !gameState.isAutoSpin;
		
		UIButton btnAutoSpin = Owner.GetComponent<UIButton>();
		
		if (gameState.isAutoSpin)
		{
			btnAutoSpin.normalSprite = "btn-stopautospin";		
			btnAutoSpin.hoverSprite = "btn-stopautospin";
			btnAutoSpin.pressedSprite = "btn-stopautospin-click";
			btnAutoSpin.disabledSprite = "btn-stopautospin-disable";
			
			btnAutoSpin.isEnabled = false;

            Fsm.Event(eventTarget, eventName);
		}
		else
		{
			btnAutoSpin.normalSprite = "btn-autospin";		
			btnAutoSpin.hoverSprite = "btn-autospin";
			btnAutoSpin.pressedSprite = "btn-autospin-click";
			btnAutoSpin.disabledSprite = "btn-autospin-disable";
			
			// When stopping, the button comes back only if no spin is in progress.
			btnAutoSpin.isEnabled = !gameState.isSpinning;
		}
		
		Finish();
	}
}

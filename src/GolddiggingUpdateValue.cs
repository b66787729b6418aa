/*
 * Applies the bonus multiplier to the amount on the value label. It tweens the label to the
 * multiplied amount and credits chips with it, scaling by 1000 when the label has the K suffix. It
 * then notifies the money display.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class GolddiggingUpdateValue : GolddiggingActionBase {
		[RequiredField]
		public FsmEventTarget updateMoneyTarget;
		[RequiredField]
		public FsmEvent updateMoneyEvent;
		[RequiredField]
		[CheckForComponent(typeof(UILabelIncrement))]
		public UILabelIncrement valueText;
	
		public override void OnEnter ()
		{
				base.OnEnter ();

				// update chips
				valueText.TweenValue(valueText.value * gameState.spinResult.bonusGameInfo.multiplier);
				
				int unit = valueText.surfix.Equals("K") ? 1000 : 1;
				gameState.userInfo.chips += valueText.value * gameState.spinResult.bonusGameInfo.multiplier * unit;
				
				Fsm.Event(updateMoneyTarget, updateMoneyEvent);
				
				Finish();
		}
}

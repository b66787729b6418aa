/*
 * Runs one dug hole as a chain of stages, one stage per entry. The first entry reads the hole's
 * item and calls the web service, and the next entry applies the item. Later entries show the
 * lucky board, play value effects and credit the winnings. The stage field carries the position
 * between entries, and the underscore fields hold snapshots taken at the first entry.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class GolddiggingShowHole : GolddiggingActionBase {
		[RequiredField]
		[CheckForComponent(typeof(UILabelIncrement))]
		public UILabelIncrement valueText;

		[RequiredField]
		public FsmGameObject luckyBoard;
	
		[RequiredField]
		public FsmEvent webserviceEvent;

		[RequiredField]
		public FsmEvent digEffectEvent;

		[RequiredField]
		public FsmEvent valueEffectEvent;
	
		[RequiredField]
		public FsmEvent resultEvent;
	
		[RequiredField]
		public FsmEventTarget updateMoneyTarget;
	
		[RequiredField]
		public FsmEvent updateMoneyEvent;
	
		/// <summary>
		/// Item ids in the bonus data; for the x4 item the id itself, 4, is also the amount
		/// multiplied by the bet.
		/// </summary>
		protected const int ITEM_KEY = 1;
		protected const int ITEM_LUCK = 2;
		protected const int ITEM_X4 = 4;
	
		/// <summary>
		/// Order is CALL_WS, then PROCESS_DATA. A luck item then goes through SHOW_LUCKY_BOARD and
		/// PLAY_UPDATE_LUCK, and x4 goes through PLAY_VALUE_EFFECT. A key goes straight to
		/// PLAY_UPDATE_MONEY.
		/// </summary>
		protected const int STAGE_CALL_WS = 5;
		protected const int STAGE_PROCESS_DATA = 0;
		protected const int STAGE_SHOW_LUCKY_BOARD = 1;
		protected const int STAGE_PLAY_UPDATE_LUCK = 2;
		protected const int STAGE_PLAY_VALUE_EFFECT = 3;
		protected const int STAGE_PLAY_UPDATE_MONEY = 4;
		
		protected int itemId;
		protected int toValue;
		protected int digValue;
				
		// data index when OnEnter() invoked
		protected int _dataIdx;

		// remain times when OnEnter() invoked
		protected int _remainingTimes;

		// multiplier value when OnEnter() invoked
		protected int _multiplier;	
		
		protected int stage = STAGE_CALL_WS;

		public override void OnEnter ()
		{
				base.OnEnter();

				switch (stage) {
					case STAGE_CALL_WS:
						// process data
						itemId = int.Parse(gameState.spinResult.bonusGameInfo.data[dataIdx].ToString());
						
						_dataIdx = dataIdx;
						_remainingTimes = remainingTimes;
						_multiplier = gameState.spinResult.bonusGameInfo.multiplier;
						
						// A key raises the snapshot multiplier at once; other items use up a dig,
						// shown in the times label before the web service answers.
						if (itemId == ITEM_KEY) {
							_multiplier += 1;
						}
						else {
							_remainingTimes--;
						}
						
						timesText.text = _remainingTimes.ToString();
						
						dataIdx++;

						Fsm.Event(webserviceEvent);
						
						stage = STAGE_PROCESS_DATA;
						
						break;
      
					case STAGE_PROCESS_DATA:
						Transform ownerTransform = Owner.transform;
						
						if (itemId == ITEM_KEY) {
							ownerTransform.Find("icon/key").gameObject.SetActive(true);

							gameState.spinResult.bonusGameInfo.multiplier += 1;
							// Clears this hole's bit, indexed by data position; for _dataIdx 2 the
							// mask is ~4.
							diggingStates &= ~(1<<_dataIdx);
							
							stage = STAGE_PLAY_UPDATE_MONEY;
						}
						else if (itemId == ITEM_LUCK) {
							ownerTransform.Find("icon/luck").gameObject.SetActive(true);
								
							remainingTimes--;

							// Stored so GolddiggingUpdateLuck can send its update event back to
							// this FSM.
							luckyHoleFsm = Fsm;
							stage = STAGE_SHOW_LUCKY_BOARD;
						}
						else if (itemId == ITEM_X4) {
							ownerTransform.Find("icon/gold").gameObject.SetActive(true);
							
							remainingTimes--;
							
							SetValueText(itemId);

							diggingStates &= ~(1<<_dataIdx);
							stage = STAGE_PLAY_VALUE_EFFECT;
						}

						Fsm.Event(digEffectEvent);
						break;
				
					case STAGE_SHOW_LUCKY_BOARD:
						luckyBoard.Value.SetActive(true);

						stage = STAGE_PLAY_UPDATE_LUCK;
						break;
				
					case STAGE_PLAY_UPDATE_LUCK:
						// The luck amount is the data entry right after the luck item.
						SetValueText(int.Parse(gameState.spinResult.bonusGameInfo.data[_dataIdx+1].ToString()));
						
						Fsm.Event(valueEffectEvent);

						diggingStates &= ~(1<<_dataIdx); // unset bit at _dataIdx position
						stage = STAGE_PLAY_UPDATE_MONEY;
						break;
				
					case STAGE_PLAY_VALUE_EFFECT:
						Fsm.Event(valueEffectEvent);
						stage = STAGE_PLAY_UPDATE_MONEY;
						break;
				
					case STAGE_PLAY_UPDATE_MONEY:
						multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier.ToString();
						
						valueText.TweenValue(toValue);
						
						gameState.userInfo.chipsBonus += digValue;
						PlayerPrefs.SetString("free/chips", gameState.userInfo.chipsBonus.ToString());	
						
						Fsm.Event(updateMoneyTarget, updateMoneyEvent);
						
						totalDigged += digValue;
						
						// Checks the snapshot taken at the first entry, so the result event fires
						// on the dig that brought the count to zero.
						if (_remainingTimes == 0) {
							Fsm.Event(resultEvent);
						}
						
						break;
				}

				Finish();
		}

		protected void SetValueText(int itemId)
		{
				int bet = gameState.roomInfo[gameState.roomId].bet;
				if (bet >= 1000) {
						// With bet 2000, item 4 and multiplier 2, the label shows 8K, toValue is
						// 16 and digValue is 16000. With bet 500, the label shows 2000 and both
						// are 4000.
						int value = itemId * bet / 1000;
						toValue = value * _multiplier;
			
						valueText.surfix = "K";
						valueText.SetValue(value);
				}
				else {
						int value = itemId * bet;
						toValue = value * _multiplier;
			
						valueText.SetValue(value);
				}
		
				digValue = itemId * bet * _multiplier;
		}
}

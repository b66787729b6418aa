/*
 * Runs one pick of the HaiDao bonus game as a staged state machine, one step per entry into this
 * action. The `stage` field keeps its value between entries, so each `OnEnter` does the current
 * step, fires an FSM event, sets the next stage and finishes. A pick moves from reading the item
 * and calling the web service, through the dig and value effects, to updating money or the
 * multiplier text. It ends with `resultEvent` when no picks remain, or with `backToInitEvent` to
 * start the next pick. `SetValueText` turns an item value into the shown amount and the chips to
 * add, using the room bet.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class HaiDaoShow : HaiDaoActionBase
{
	[RequiredField]
	public AudioClip bonusPickClip;

	[RequiredField]
	[CheckForComponent(typeof(UILabelIncrement))]
	public UILabelIncrement valueText;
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
	public FsmEvent backToInitEvent;

	[RequiredField]
	public FsmEventTarget updateMoneyTarget;

	[RequiredField]
	public FsmEvent updateMoneyEvent;

	protected const int ITEM_KEY = 1;

	protected const int ITEM_LUCK = 2;

	protected const int ITEM_X4 = 4;

	protected const int STAGE_CALL_WS = 5;

	protected const int STAGE_PROCESS_DATA = 0;

	protected const int STAGE_SHOW_LUCKY_BOARD = 1;

	protected const int STAGE_PLAY_UPDATE_LUCK = 2;

	protected const int STAGE_PLAY_VALUE_EFFECT = 3;

	protected const int STAGE_PLAY_UPDATE_MONEY = 4;

	protected const int STAGE_PLAY_UPDATE_X = 6;

	protected const int STAGE_PLAY_VALUE_EFFECT_X = 7;

	/// <summary>
	/// Starts at `STAGE_CALL_WS`, so the first entry reads a new pick. Each path that does not end
	/// the game returns here.
	/// </summary>
	protected int stage = STAGE_CALL_WS;

	protected int itemId;

	protected int toValue;

	protected int digValue;

	protected int _dataIdx;

	protected int _remainingTimes;

	protected int _multiplier;

	public override void OnEnter()
	{
		base.OnEnter();
		switch (stage)
		{
		case STAGE_CALL_WS:
			// Takes the item id at the current data index and copies the index, remaining picks
			// and multiplier, so that later stages see this pick's values even after the shared
			// fields change.
			itemId = int.Parse(gameState.spinResult.bonusGameInfo.data[dataIdx].ToString());
			_dataIdx = dataIdx;
			_remainingTimes = remainingTimes;
			_multiplier = gameState.spinResult.bonusGameInfo.multiplier;
			// A key raises only the local multiplier and does not use up a pick. Any other item
			// costs one pick.
			if (itemId == ITEM_KEY)
			{
				_multiplier++;
			}
			else
			{
				_remainingTimes--;
			}
			timesText.text = _remainingTimes.ToString();
			dataIdx++;
			base.Fsm.Event(webserviceEvent);
			stage = STAGE_PROCESS_DATA;
			break;
		case STAGE_PROCESS_DATA:
		{
			// An item id other than the three handled here leaves `stage` unchanged, but
			// `digEffectEvent` still fires.
			if (itemId == ITEM_KEY)
			{
				gameState.spinResult.bonusGameInfo.multiplier++;
				valueText.SetValueText("+1");
				AudioSource.PlayClipAtPoint(bonusPickClip, Owner.transform.position);
				// Clears this pick's bit in `diggingStates`.
				diggingStates &= ~(1 << _dataIdx);
				stage = STAGE_PLAY_VALUE_EFFECT_X;
			}
			else if (itemId == ITEM_LUCK)
			{
				remainingTimes--;
				// For a luck item, the amount is the next data entry. `dataIdx` then moves past
				// it, so luck entries take two data slots.
				SetValueText(int.Parse(gameState.spinResult.bonusGameInfo.data[_dataIdx + 1].ToString()));
				dataIdx++;
				diggingStates &= ~(1 << _dataIdx);
				stage = STAGE_PLAY_VALUE_EFFECT;
			}
			else if (itemId == ITEM_X4)
			{
				remainingTimes--;
				// For the x4 item, the item id itself (4) is the amount.
				SetValueText(itemId);
				diggingStates &= ~(1 << _dataIdx);
				stage = STAGE_PLAY_VALUE_EFFECT;
			}
			base.Fsm.Event(digEffectEvent);
			break;
		}
		case STAGE_SHOW_LUCKY_BOARD:
			luckyBoard.Value.SetActive(true);
			stage = STAGE_PLAY_UPDATE_LUCK;
			break;
		case STAGE_PLAY_UPDATE_LUCK:
			SetValueText(int.Parse(gameState.spinResult.bonusGameInfo.data[_dataIdx + 1].ToString()));
			base.Fsm.Event(valueEffectEvent);
			diggingStates &= ~(1 << _dataIdx);
			stage = STAGE_PLAY_UPDATE_MONEY;
			break;
		case STAGE_PLAY_VALUE_EFFECT:
			base.Fsm.Event(valueEffectEvent);
			stage = STAGE_PLAY_UPDATE_MONEY;
			break;
		case STAGE_PLAY_VALUE_EFFECT_X:
			base.Fsm.Event(valueEffectEvent);
			stage = STAGE_PLAY_UPDATE_X;
			break;
		case STAGE_PLAY_UPDATE_MONEY:
			multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier;
			valueText.TweenValue(toValue);
			// Adds `digValue` from `SetValueText` to the bonus chips and saves the new total
			// before the money-update event fires.
			gameState.userInfo.chipsBonus += digValue;
			PlayerPrefs.SetString("free/chips", gameState.userInfo.chipsBonus.ToString());
			base.Fsm.Event(updateMoneyTarget, updateMoneyEvent);
			totalDigged += digValue;
			// The pick count copied in `STAGE_CALL_WS` decides whether the game ends.
			if (_remainingTimes == 0)
			{
				base.Fsm.Event(resultEvent);
			}
			else
			{
				stage = STAGE_CALL_WS;
				base.Fsm.Event(backToInitEvent);
			}
			break;
		case STAGE_PLAY_UPDATE_X:
			multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier;
			if (_remainingTimes == 0)
			{
				base.Fsm.Event(resultEvent);
			}
			else
			{
				stage = STAGE_CALL_WS;
				base.Fsm.Event(backToInitEvent);
			}
			break;
		}
		Finish();
	}

	protected void SetValueText(int itemId)
	{
		// Example: bet 2000, amount 3, multiplier 2 gives a shown value of 6 with suffix "K", a
		// tween target of 12 and `digValue` 12000. With bet 500 the shown value is 1500 and the
		// target is 3000. The division truncates, so bet 1500 with amount 1 shows 1.
		int bet = gameState.roomInfo[gameState.roomId].bet;
		if (bet >= 1000)
		{
			int value = itemId * bet / 1000;
			toValue = value * _multiplier;
			valueText.surfix = "K";
			valueText.SetValue(value);
		}
		else
		{
			int value = itemId * bet;
			toValue = value * _multiplier;
			valueText.SetValue(value);
		}
		digValue = itemId * bet * _multiplier;
	}
}

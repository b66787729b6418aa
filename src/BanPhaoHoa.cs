/*
 * Runs a PlayMaker bonus round in which up to four shots each reveal a prize from the spin
 * result's bonus data and add it to bonus chips. The actions share progress through static fields
 * on the base class. The init action resets them. The check action starts a shot only when no bit
 * is set in diggingStates. The show action is entered repeatedly, runs one stage per entry and
 * clears that bit. The result action writes the running total to a label.
 */
using UnityEngine;
using System;
using HutongGames.PlayMaker;

public abstract class BanPhaoHoaActionBase : ActionBase {
	[HideInInspector]
	public static bool isRunning = false;
	
	/// <summary>
	/// Index of the next entry to read from bonusGameInfo.data; it advances once per processed
	/// shot.
	/// </summary>
	protected static int dataIdx = 0;
	
	/// <summary>
	/// Sum of digValue over all shots in the round, shown by BanPhaoUpdateResult.
	/// </summary>
	protected static int totalDigged = 0;
	
	/// <summary>
	/// Bit mask in which bit dataIdx is set while a shot is in progress; BanPhaoHoaCheck starts a
	/// shot only when the mask is zero.
	/// </summary>
	protected static int diggingStates = 0;
	
	/// <summary>
	/// Shots taken so far; processing stops at 4, and a zero prize forces the count to 4 to end the
	/// round.
	/// </summary>
	protected static int count = 0;
	
	/// <summary>
	/// Lets resultEvent fire once after the last shot; later passes through the money stage send
	/// doneEvent instead.
	/// </summary>
	protected static bool callWS = false;
}

public class BanPhaoHoaShow : BanPhaoHoaActionBase {
	public enum TypePhao {Phao1, Phao2, Phao3, Phao4, Phao5}
	protected const int STAGE_PROCESS_DATA = 0;
	protected const int STAGE_PLAY_VALUE_EFFECT = 1;
	protected const int STAGE_PLAY_UPDATE_MONEY = 2;
	protected const int STAGE_END = 3;
	
	public TypePhao Type;
	[RequiredField]
	public AudioClip bonusShootClip;
	[RequiredField]
	public AudioClip bonusFailClip;
	
	[RequiredField]
	[CheckForComponent(typeof(UILabelIncrement))]
	public UILabelIncrement valueText;
	[RequiredField]
	public FsmEvent failEffectEvent;
	[RequiredField]
	public FsmEvent shootEffectEvent;
	[RequiredField]
	public FsmEvent valueEffectEvent;
	[RequiredField]
	public FsmEvent resultEvent;
	[RequiredField]
	public FsmEvent doneEvent;
	
	[RequiredField]
	public FsmEventTarget updateMoneyTarget;
	[RequiredField]
	public FsmEvent updateMoneyEvent;

	/// <summary>
	/// Per-instance stage: each OnEnter runs one stage and sets the next, so the FSM must re-enter
	/// this action to go from data to value effect to money update.
	/// </summary>
	protected int stage = STAGE_PROCESS_DATA;
	protected int itemId;
	protected int toValue;
	protected int digValue;
	protected int _dataIdx;
	protected int _remainingTimes;
	protected int _multiplier;
	private UILabelIncrement valueTextCenter;
	private Animator animatorTextCenter;
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		
		// The label at this path must exist; if it doesn't, GetComponent on the null result
		// throws.
		switch (Type) {
			case TypePhao.Phao1:
			{
				GameObject o = GameObject.Find("VQS/Camera-score/Panel/Label - Value 1");
				valueTextCenter = o.GetComponent<UILabelIncrement>();
				animatorTextCenter = o.GetComponent<Animator>();
			}
			break;
			case TypePhao.Phao2:
			{
				GameObject o = GameObject.Find("VQS/Camera-score/Panel/Label - Value 2");
				valueTextCenter = o.GetComponent<UILabelIncrement>();
				animatorTextCenter = o.GetComponent<Animator>();
			}
			break;
			case TypePhao.Phao3:
				{
				GameObject o = GameObject.Find("VQS/Camera-score/Panel/Label - Value 3");
				valueTextCenter = o.GetComponent<UILabelIncrement>();
				animatorTextCenter = o.GetComponent<Animator>();
			}
			break;
			case TypePhao.Phao4:
				{
				GameObject o = GameObject.Find("VQS/Camera-score/Panel/Label - Value 4");
				valueTextCenter = o.GetComponent<UILabelIncrement>();
				animatorTextCenter = o.GetComponent<Animator>();
			}
			break;
			case TypePhao.Phao5:
				{
				GameObject o = GameObject.Find("VQS/Camera-score/Panel/Label - Value 5");
				valueTextCenter = o.GetComponent<UILabelIncrement>();
				animatorTextCenter = o.GetComponent<Animator>();
			}
			break;
		}
		
		switch (stage) {
		case STAGE_PROCESS_DATA:
			// With four shots already taken, the entry returns at once, sending no event and
			// skipping Finish.
			if(count >= 4)
			{
				return;
			}
			
			count++;

			// The entry is parsed through ToString, so any object whose text is an integer works;
			// 0 marks a miss.
			itemId = int.Parse(gameState.spinResult.bonusGameInfo.data[dataIdx].ToString());
			_dataIdx = dataIdx;
			// _multiplier must be set before SetValueText, which reads it.
			_multiplier = gameState.spinResult.bonusGameInfo.multiplier;
			dataIdx++;
			
			SetValueText(itemId);
			
			// Clears the bit that BanPhaoHoaCheck set for this index, so the next shot can start.
			diggingStates &= ~(1<<_dataIdx);
			stage = STAGE_PLAY_VALUE_EFFECT;

			if(itemId != 0)
			{
				AudioSource.PlayClipAtPoint(bonusShootClip, Owner.transform.position);
				Fsm.Event(shootEffectEvent);
			}
			else
			{
				// Forcing count to 4 makes the money stage send resultEvent, and any later data
				// entry returns early.
				count = 4;
				AudioSource.PlayClipAtPoint(bonusFailClip, Owner.transform.position);
				Fsm.Event(failEffectEvent);
			}
			break;
		case STAGE_PLAY_VALUE_EFFECT:
			if(itemId != 0)
			{
				animatorTextCenter.Play("show Value");
			}
			Fsm.Event(valueEffectEvent);
			stage = STAGE_PLAY_UPDATE_MONEY;
			break;
		case STAGE_PLAY_UPDATE_MONEY:
			valueText.TweenValue(toValue);
			valueTextCenter.TweenValue(toValue);
			// The full digValue is credited and stored as text under free/chips, which the init
			// action reads back.
			gameState.userInfo.chipsBonus += digValue;
			PlayerPrefs.SetString("free/chips", gameState.userInfo.chipsBonus.ToString());
			Fsm.Event(updateMoneyTarget, updateMoneyEvent);
			totalDigged += digValue;
			
			// For example, after the second shot count is 2, so the stage resets and doneEvent
			// allows another shot. After the fourth shot or a miss, the first pass sends
			// resultEvent.
			if(count < 4)
			{
				stage = STAGE_PROCESS_DATA;
				Fsm.Event(doneEvent);
			}
			else if(!callWS)
			{
				callWS = true;
				Fsm.Event(resultEvent);
			}
			else
			{
				stage = STAGE_PROCESS_DATA;
				Fsm.Event(doneEvent);	
			}
			break;
		case STAGE_END:
			Fsm.Event(resultEvent);
			break;
		}
		Finish();
	}
	
	/// <summary>
	/// With bet 2000 and itemId 5, the labels show 10 with suffix K, and toValue is 10 ×
	/// multiplier. digValue is 5 × 2000 × multiplier. Division truncates, so a bet of 1500 with
	/// itemId 1 displays 1. With bet 500, the labels show 2500.
	/// </summary>
	protected void SetValueText(int itemId)
	{
		int bet = gameState.roomInfo[gameState.roomId].bet;
		if(bet >= 1000)
		{
			int value =  itemId * bet / 1000;
			toValue = value * _multiplier;
			valueText.surfix = "K";
			valueText.SetValue(value);
			valueTextCenter.surfix = "K";
			valueTextCenter.SetValue(value);
		}
		else
		{
			int value = itemId * bet;
			toValue = value * _multiplier;
			
			valueTextCenter.SetValue(value);
			valueText.SetValue(value);
		}
		digValue = itemId * gameState.roomInfo[gameState.roomId].bet * _multiplier;
	}
}

public class BanPhaoUpdateResult : BanPhaoHoaActionBase {
	
	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject resultText;
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		// The label is filled only while empty, so the first total written stays.
		if(resultText.Value.GetComponent<UILabel>().text == string.Empty)
		{
			resultText.Value.GetComponent<UILabel>().text = GameState.FormatLong(totalDigged);
		}
		Finish();
	}
}

public class BanPhaoHoaInitScreen12 : BanPhaoHoaActionBase
{
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		// The shared round state must be reset before the first check or show action of a round.
		totalDigged = 0;
		// Reads free/chips as a string; if no string is stored, it falls back to the integer under
		// the same key, converted to text.
		gameState.userInfo.chipsBonus = long.Parse(PlayerPrefs.GetString("free/chips", PlayerPrefs.GetInt("free/chips").ToString()));
		dataIdx = 0;
		diggingStates = 0;
		count = 0;
		callWS = false;
		Finish();
	}	
}

public class BanPhaoHoaCheck : BanPhaoHoaActionBase
{
	[RequiredField]
	public FsmEvent digEvent;
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		Debug.Log("diggingStates: " + diggingStates);
		if(diggingStates == 0)
		{
			// Disabling the owner's BoxCollider stops it responding to collider-based hits.
			Owner.GetComponent<BoxCollider>().enabled = false;
			diggingStates |= 1 << dataIdx;
			Fsm.Event(digEvent);
		}
		Finish();
	}

}

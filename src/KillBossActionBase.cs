/*
 * Base class for the kill-boss mini-game actions. It defines item codes, stage codes, sprite names
 * and a split character, and holds static state that every subclass shares: boss HP, remaining
 * times, chip totals, data index and the spawned HP marker objects. Because these fields are
 * static, a value written by one action is seen by the next action in the flow.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Vectrosity;

public abstract class KillBossActionBase : ActionBase {

	public const int ITEM_KEY = 1;
	public const int ITEM_LUCK = 2;
	public const int ITEM_X4 = 4;
	public const int ITEM_LUCK_X10 = 10;
	public const int ITEM_LUCK_X15 = 15;
	public const int ITEM_LUCK_X20 = 20;

	/// <summary>
	/// Stage codes are numbered independently of each other, and the web-service call stage is 5
	/// while data processing is 0.
	/// </summary>
	protected const int STAGE_CALL_WS = 5;
	protected const int STAGE_PROCESS_DATA = 0;
	protected const int STAGE_SHOW_LUCKY_BOARD = 1;
	protected const int STAGE_PLAY_UPDATE_LUCK = 2;
	protected const int STAGE_PLAY_VALUE_EFFECT = 3;
	protected const int STAGE_PLAY_UPDATE_MONEY = 4;


	// The key to split multiplier and amount
	protected const string SpriteShield = "1";
	protected const string SpriteSpear = "2";
	protected const string SpriteArrow = "3";
	protected const string SpriteSword = "4";
	protected const char SplitKey = '*';
	/// <summary>
	/// Sets how many HP markers are created when the boss is initialized.
	/// </summary>
	protected static int maxHp = 2;
	
	[HideInInspector]
	public static bool isRunning;
	
	// Cache
	protected static UILabel timesText;
	protected static UILabel multiplierText;
	
	protected static int dataIdx = 0;
	protected static int remainingTimes;
	protected static int winchip = 0;
	protected static int totalWinChip = 0;
	
	protected static List<GameObject> liveObjs = null;

	/// <summary>
	/// The check action treats zero or below as a dead boss.
	/// </summary>
	protected static int currentHp = 0;
	protected static int spinId = 0;
	// Temp
	protected static List<string> spriteSlots = null;
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Everything the game knows about the device, the player, the rooms and the last spin.
/// </summary>
public class GameState
{
	// Rooms: 0 is the free room played on the device, 1-3 VQS, 4-6 TQ, 7-10 TDK, 11 the 15-line
	// game (THAPNHI); 12 and 13 hold the 15-line game's second and third jackpots.
	public const int ROOM_COUNT = 14;
	static readonly int[] roomBets = { 10000, 100, 1000, 10000, 100, 1000, 10000, 100, 1000, 10000, 100, 1000, 10000, 100 };

	public string serviceId;
	public string serviceKey;
	public string cpId;
	public string facebookId;
	public string deviceUid;
	public string imei;

	public int roomId = -1;
	public RoomInfo[] roomInfo;
	public UserInfo userInfo = new UserInfo();

	// Line numbers from 1, and the same list as JSON text.
	public ArrayList betLines = new ArrayList { 1 };
	public string betLinesText = "[1]";

	public SpinResult spinResult = new SpinResult();

	public bool isLoggedIn;
	public bool isAutoSpin;
	public bool isSpinning;
	public bool enableIAP;

	// Paytables of rooms 1 to 11, by room - 1.
	public Texture2D[] BonusTextures = new Texture2D[11];
	public Texture2D AdsTextures;
	// Lines of the downloaded resource text; null until it is loaded.
	public List<string> eachLine;

	public long lastWinChip;
	public int roundDoubleDown;
	public long doubledownId;

	public GameState()
	{
		roomInfo = new RoomInfo[ROOM_COUNT];
		for (int i = 0; i < ROOM_COUNT; i++)
		{
			roomInfo[i] = new RoomInfo { bet = roomBets[i] };
		}
	}

	/// <summary>
	/// Groups thousands with dots: 50000000 gives "50.000.000".
	/// </summary>
	public static string FormatLong(long value)
	{
		return value.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', '.');
	}

	/// <summary>
	/// The server sends times as "yyyy-MM-dd HH:mm:ss" (e.g. "2016-03-26 20:00:00"); the game
	/// shows them as "20:00 26/03/2016".
	/// </summary>
	public static string GetTime(string text)
	{
		return DateTime.ParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).ToString("HH:mm dd/MM/yyyy", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The slot service a room plays on; its name keys the "payTableUrl" table.
	/// </summary>
	public static WSType ConvertRoomIdToWS(int roomId)
	{
		if (roomId >= 11)
		{
			return WSType.THAPNHI;
		}
		if (roomId >= 7)
		{
			return WSType.TDK;
		}
		if (roomId >= 4)
		{
			return WSType.TQ;
		}
		return WSType.VQS;
	}
}

public class RoomInfo
{
	public int bet;
	public int jackpot;
}

public class UserInfo
{
	public string accountName = string.Empty;
	public string displayName = string.Empty;
	public string email = string.Empty;
	public string phone = string.Empty;
	public string token = string.Empty;
	public long chips;
	public long chipsBonus;
	public long coins;
	public long acc1Chips;
	public long acc2Chips;
	public int freeSpins;
	public int level;
	public int currentPoint;
	public int requiredPoint;
	public string reward = string.Empty;
}

// Stand-in for the deltaDNA analytics manager: each event is logged (and kept in lastEvent), not sent.
using UnityEngine;

public static class DeltaDNAManager
{
	public enum ChargeType
	{
		BANK, VINA, MOBI, VT, VCOIN, GATE, BIT
	}

	public enum ErrorAction
	{
		SPIN, DOUBLEDOWN
	}

	public enum TXErrorAction
	{
		RESULT, REFUND
	}

	public static string lastEvent;

	static void Record(string name, params object[] values)
	{
		lastEvent = values.Length == 0 ? name : name + ": " + string.Join(", ", values);
		Debug.Log(lastEvent);
	}

	public static void PlayerSell(ChargeType type, long deposit, long money, long chips)
	{
		Record("playerSell", type, deposit, money, chips);
	}

	public static void PlayerCharge(ChargeType type, long value, long coin, long chips)
	{
		Record("playerCharge", type, value, coin, chips);
	}

	public static void PlayerTrade(long amount, long chips, string toUserId)
	{
		Record("playerTrade", amount, chips, toUserId);
	}

	public static void PlayerBetDoubleDown(long roomId, long round, long bet, long win, long chips)
	{
		Record("playerBetDoubleDown", roomId, round, bet, win, chips);
	}

	public static void PlayerSpin(GameState gameState)
	{
		Record("playerSpin", gameState.roomId, gameState.roomInfo[gameState.roomId].bet, gameState.betLines.Count, gameState.spinResult.winChips, gameState.userInfo.chips);
	}

	public static void OutOfMoney()
	{
		Record("outOfMoney");
	}

	public static void Error(long roomId, string error, ErrorAction action)
	{
		Record("error", roomId, error, action);
	}

	public static void Error(long roomId, long code, string message, ErrorAction action)
	{
		Record("error", roomId, code, message, action);
	}

	public static void TXErrorEncountered(long code, string message, TXErrorAction action)
	{
		Record("txError", code, message, action);
	}

	public static void TXPlayerReceiveResult(long taixiuId, long win, string accountName, long chips, string option)
	{
		Record("txPlayerReceiveResult", taixiuId, win, accountName, chips, option);
	}
}

using System.Collections.Generic;

/// <summary>
/// The Tai Xiu table's state, shared by its actions: the round, its result, the player's bet and
/// the log of the table's messages.
/// </summary>
public abstract class TXActionBase : ActionBase
{
	public static TaiXiuInfo taiXiuInfo = new TaiXiuInfo();
	public static TaiXiuResult taixiuResult = new TaiXiuResult();
	public static TaiXiuBet taixiuBet = new TaiXiuBet();
	public static TaiXiuLog taixiuLog = new TaiXiuLog();
	public static bool isNan;
}

public class TaiXiuInfo
{
	public int taixiuId;
	public int remaining;
	// BET, BAL, PAY or FIN.
	public string stage = string.Empty;
}

public class TaiXiuResult
{
	public int dice1;
	public int dice2;
	public int dice3;
	public int totalDice;
	public int userBetTai;
	public int userBetXiu;
	public int totalBetTai;
	public int totalBetXiu;
	public int winChip;
}

public class TaiXiuBet
{
	public long chip;
	// 1 TAI, 0 XIU, -1 no bet.
	public int option = -1;
	public int times;
}

public class TaiXiuLog
{
	public List<string> lines = new List<string>();

	public void AddLog(string text)
	{
		lines.Add(text);
	}
}

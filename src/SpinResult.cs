using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The last spin: slots holds five reels (ArrayList each) of three symbols, top row first; cells
/// are numbered row*5+reel.
/// </summary>
public class SpinResult
{
	public ArrayList slots;
	public List<PayLine> payLines;
	// Win text of each line by line - 1, from the server; null for a spin played on the device.
	public string[] payHilines;
	// Prize table row of each line by line - 1, -1 for none.
	public int[] pays;
	public long winChips;
	public int freeSpins;
	public bool isWinJackpot;
	public int idJackpot;
	public BonusGameInfo bonusGameInfo;
}

/// <summary>
/// A paying line (numbered from 1) and the cells it matched.
/// </summary>
public class PayLine
{
	public int line;
	public ArrayList matched;

	public PayLine(int line, ArrayList matched)
	{
		this.line = line;
		this.matched = matched;
	}
}

/// <summary>
/// A bonus game won by the spin: its picks in data, the number of picks in times.
/// </summary>
public class BonusGameInfo
{
	public string gameId;
	public int times;
	public ArrayList data;
	public int multiplier = 1;

	public BonusGameInfo(string gameId, int times, ArrayList data)
	{
		this.gameId = gameId;
		this.times = times;
		this.data = data;
	}
}

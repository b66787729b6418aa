using System;
using System.Collections;
using System.Collections.Generic;

// The free play of room 0, settled on the device: random reels, each chosen line checked along
// its shape against the game's PRIZE_MAP table, and gameState.spinResult filled as WSSpin fills
// it from the server's answer. WSSpin then takes the stake and adds the win and the jackpot.
public class SpinFree
{
	// Row of each reel (0 top) along each line, as IngameInitHilight3Q and IngameInitHilight12 draw them.
	static readonly string[] LINES_20 = {"11111", "00000", "22222", "11011", "11211", "00100", "22122", "02020", "20202", "10201",
		"21012", "01210", "12101", "10121", "21112", "01110", "12221", "10001", "22100", "00122"};
	static readonly string[] LINES_15 = {"11111", "00000", "22222", "01210", "21012", "10001", "12221", "00122", "22100", "12101",
		"10121", "01110", "21112", "02020", "20202"};

	static readonly int[] FIREWORKS = {0, 1, 2, 3, 5, 10};
	static readonly int[] LUCKS = {10, 15, 20};

	static SpinFree instance;

	public static SpinFree GetInstance()
	{
		if (instance == null)
		{
			instance = new SpinFree();
		}
		return instance;
	}

	public void Spin(int bet, ArrayList betLines, GameState gameState)
	{
		Play(bet, betLines, gameState, PRIZE_MAP.PRIZE_MAPS, PRIZE_MAP.GetPrizeIndex, LINES_20, 7, "GoldDigging");
	}

	public void SpinTQS(int bet, ArrayList betLines, GameState gameState)
	{
		Play(bet, betLines, gameState, PRIZE_MAP.PRIZE_MAPS_TQS, PRIZE_MAP.GetPrizeIndexTQS, LINES_20, 7, "KillBoss");
	}

	public void Spin12(int bet, ArrayList betLines, GameState gameState)
	{
		Play(bet, betLines, gameState, PRIZE_MAP.PRIZE_MAPS_THAPNHI, PRIZE_MAP.GetPrizeIndexTNS, LINES_15, 12, "Fireworks");
	}

	public void SpinTDK(int bet, ArrayList betLines, GameState gameState)
	{
		Play(bet, betLines, gameState, PRIZE_MAP.PRIZE_MAPS_TDK, PRIZE_MAP.GetPrizeIndexTDK, LINES_20, 7, "HaiDao");
	}

	void Play(int bet, ArrayList betLines, GameState gameState, int[][] map, Func<int, int, int> prizeIndex, string[] lines, int symbols, string bonusGame)
	{
		SpinResult result = gameState.spinResult;
		int[,] cells = new int[3, 5];
		result.slots = new ArrayList();
		for (int reel = 0; reel < 5; reel++)
		{
			ArrayList column = new ArrayList();
			for (int row = 0; row < 3; row++)
			{
				cells[row, reel] = UnityEngine.Random.Range(1, symbols + 1);
				column.Add(cells[row, reel]);
			}
			result.slots.Add(column);
		}

		result.payLines = new List<PayLine>();
		result.pays = new int[lines.Length];
		for (int i = 0; i < lines.Length; i++)
		{
			result.pays[i] = -1;
		}
		result.winChips = 0;
		result.freeSpins = 0;
		result.isWinJackpot = false;
		result.idJackpot = 0;
		result.bonusGameInfo = null;

		foreach (object item in betLines)
		{
			int line = int.Parse(item.ToString());
			string shape = lines[line - 1];
			// Equal symbols from the leftmost reel along the line.
			int symbol = cells[shape[0] - '0', 0];
			int count = 1;
			while (count < 5 && cells[shape[count] - '0', count] == symbol)
			{
				count++;
			}
			int prize = prizeIndex(symbol, count);
			if (prize < 0)
			{
				continue;
			}

			ArrayList matched = new ArrayList();
			for (int reel = 0; reel < count; reel++)
			{
				matched.Add((shape[reel] - '0') * 5 + reel);
			}
			result.payLines.Add(new PayLine(line, matched));
			result.pays[line - 1] = prize;

			int kind = map[prize][2];
			int multiplier = map[prize][3];
			if (kind >= 1 && kind <= 3)
			{
				result.isWinJackpot = true;
				result.idJackpot = kind - 1;
			}
			else if (kind == 4 || kind == 5)
			{
				if (result.bonusGameInfo == null)
				{
					result.bonusGameInfo = new BonusGameInfo(bonusGame, multiplier, BonusData(symbols == 12, multiplier));
				}
			}
			else if (kind == 6)
			{
				result.freeSpins += multiplier;
			}
			else
			{
				result.winChips += multiplier * bet;
			}
		}
	}

	// Fireworks: one prize (x bet, 0 ends the round) per shot. Digging games: an item per dig,
	// 1 key (free dig, multiplier +1), 2 luck followed by its amount, 4 gold.
	ArrayList BonusData(bool fireworks, int times)
	{
		ArrayList data = new ArrayList();
		int keys = 0;
		for (int digs = 0; digs < times; )
		{
			int r = UnityEngine.Random.Range(0, 10);
			if (fireworks)
			{
				data.Add(FIREWORKS[UnityEngine.Random.Range(0, FIREWORKS.Length)]);
				digs++;
			}
			else if (r < 2 && keys < 2)
			{
				data.Add(1);
				keys++;
			}
			else if (r < 5)
			{
				data.Add(2);
				data.Add(LUCKS[UnityEngine.Random.Range(0, LUCKS.Length)]);
				digs++;
			}
			else
			{
				data.Add(4);
				digs++;
			}
		}
		return data;
	}
}

/*
 * Checks the device-side spin logic in SpinFree against the prize tables in PRIZE_MAP, for each of
 * the four games. For every spin it recomputes, from that spin's own random reels, the expected
 * pay per line, the winnings, free spins, jackpot and bonus times. A second test checks that each
 * game's prize-index function finds exactly the row of its table.
 */
using System;
using System.Collections;
using System.Linq;
using Xunit;

public class RuleTests
{
	// Row of each reel along each line, as the rooms draw the lines.
	static readonly string[] Lines20 = { "11111", "00000", "22222", "11011", "11211", "00100", "22122", "02020", "20202", "10201",
		"21012", "01210", "12101", "10121", "21112", "01110", "12221", "10001", "22100", "00122" };
	static readonly string[] Lines15 = { "11111", "00000", "22222", "01210", "21012", "10001", "12221", "00122", "22100", "12101",
		"10121", "01110", "21112", "02020", "20202" };

	[Fact]
	public void FreeSpinsPayEachLineAlongItsShapeFromTheGamesPrizeTable()
	{
		SpinFree free = SpinFree.GetInstance();
		// Each entry holds a game's spin method, prize table, index function, line shapes, symbol
		// count and bonus game id.
		var games = new (Action<int, ArrayList, GameState> spin, int[][] map, Func<int, int, int> index, string[] shapes, int symbols, string bonus)[]
		{
			(free.Spin, PRIZE_MAP.PRIZE_MAPS, PRIZE_MAP.GetPrizeIndex, Lines20, 7, "GoldDigging"),
			(free.SpinTQS, PRIZE_MAP.PRIZE_MAPS_TQS, PRIZE_MAP.GetPrizeIndexTQS, Lines20, 7, "KillBoss"),
			(free.SpinTDK, PRIZE_MAP.PRIZE_MAPS_TDK, PRIZE_MAP.GetPrizeIndexTDK, Lines20, 7, "HaiDao"),
			(free.Spin12, PRIZE_MAP.PRIZE_MAPS_THAPNHI, PRIZE_MAP.GetPrizeIndexTNS, Lines15, 12, "Fireworks")
		};
		// The reels are random: each spin's result is checked against its own reels.
		foreach (var g in games)
		{
			// Every line of the game is bet, so every shape is checked on every spin.
			var lines = new ArrayList(Enumerable.Range(1, g.shapes.Length).ToArray());
			for (int n = 0; n < 500; n++)
			{
				var state = new GameState();
				g.spin(100, lines, state);
				SpinResult r = state.spinResult;
				// slots holds one ArrayList per reel, indexed by row. Cell c is reel c%5, row c/5,
				// matching the row*5+reel layout of the line shapes.
				int[] cells = Enumerable.Range(0, 15).Select(c => (int)((ArrayList)r.slots[c % 5])[c / 5]).ToArray();
				Assert.All(cells, c => Assert.InRange(c, 1, g.symbols));
				// ToDictionary throws on a repeated line number, so this also checks that no line
				// is paid twice.
				var paid = r.payLines.ToDictionary(l => l.line);
				long win = 0;
				int spins = 0, times = 0;
				bool jackpot = false;
				foreach (int line in lines)
				{
					// For shape "02020" the cells are 0, 11, 2, 13 and 4.
					int[] along = Enumerable.Range(0, 5).Select(k => (g.shapes[line - 1][k] - '0') * 5 + k).ToArray();
					int count = 1;
					// Counts the run of equal symbols from the leftmost reel only; a break ends
					// the run.
					while (count < 5 && cells[along[count]] == cells[along[0]])
						count++;
					int prize = g.index(cells[along[0]], count);
					Assert.Equal(prize, r.pays[line - 1]);
					Assert.Equal(prize >= 0, paid.ContainsKey(line));
					if (prize < 0)
						continue;
					Assert.Equal(along.Take(count), paid[line].matched.Cast<int>());
					// Column 2 of a prize row gives the kind of prize and column 3 its amount.
					// Kind 0 pays amount times the bet of 100, kinds 1 to 3 win the jackpot, kinds
					// 4 and 5 give bonus times (only the first one counts), and kind 6 adds free
					// spins.
					int[] row = g.map[prize];
					jackpot |= row[2] >= 1 && row[2] <= 3;
					times = times == 0 && (row[2] == 4 || row[2] == 5) ? row[3] : times;
					spins += row[2] == 6 ? row[3] : 0;
					win += row[2] == 0 ? row[3] * 100 : 0;
				}
				Assert.Equal(win, r.winChips);
				Assert.Equal(spins, r.freeSpins);
				Assert.Equal(jackpot, r.isWinJackpot);
				Assert.Equal(times, r.bonusGameInfo?.times ?? 0);
				if (times > 0)
				{
					// Fireworks: a shot a time; digging: luck (2, then its amount 10-20) or gold (4) a dig, up to two keys (1) between.
					var data = r.bonusGameInfo.data.Cast<int>();
					Assert.Equal(g.bonus, r.bonusGameInfo.gameId);
					// In the 12-symbol game each data entry is one shot; in the other games only
					// the 2 and 4 entries count as digs.
					Assert.Equal(times, g.symbols == 12 ? data.Count() : data.Count(v => v == 2 || v == 4));
					Assert.True(g.symbols == 12 || data.Count(v => v == 1) <= 2);
				}
			}
		}
	}

	[Fact]
	public void PrizeIndexesFindTheRowOfEachGamesTable()
	{
		foreach (var (map, index, symbols) in new (int[][], Func<int, int, int>, int)[] { (PRIZE_MAP.PRIZE_MAPS, PRIZE_MAP.GetPrizeIndex, 7),
			(PRIZE_MAP.PRIZE_MAPS_TQS, PRIZE_MAP.GetPrizeIndexTQS, 7), (PRIZE_MAP.PRIZE_MAPS_TDK, PRIZE_MAP.GetPrizeIndexTDK, 7), (PRIZE_MAP.PRIZE_MAPS_THAPNHI, PRIZE_MAP.GetPrizeIndexTNS, 12) })
		{
			// Three, four and five of every symbol, each once; none for two, nor for a symbol outside the game.
			Assert.Equal(symbols * 3, map.Length);
			// Each row's symbol and count must map back to that same row, which rules out
			// duplicate or missing entries.
			for (int i = 0; i < map.Length; i++)
				Assert.Equal(i, index(map[i][0], map[i][1]));
			// Each returns -1: a run of two, a symbol past the game's last one, and a negative
			// symbol.
			Assert.Equal(new[] { -1, -1, -1 }, new[] { index(1, 2), index(symbols + 1, 3), index(-1, 5) });
		}
	}
}

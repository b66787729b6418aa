// Prize tables of the four slot games, used by the free play on the device (SpinFree) and to
// turn paying lines into prize rows (WSSpin, IngameHilightLine12).
// A row is {symbol, count, kind, multiplier}: kind 1-3 a jackpot (id kind-1), 4-5 the bonus game
// (multiplier = its times), 6 free spins (multiplier = spins), otherwise multiplier x bet.
public static class PRIZE_MAP
{
	/// <summary>
	/// Rows are found by index, and SpinFree stores that index in SpinResult.pays. Reordering the
	/// rows therefore changes what a stored index means. Each symbol has three rows, for five, four
	/// and three of a kind, in that order.
	/// </summary>
	public static int[][] PRIZE_MAPS = new int[][]
	{
		new int[] {1, 5, 1, 0}, new int[] {1, 4, 0, 150}, new int[] {1, 3, 0, 35},
		new int[] {2, 5, 5, 5}, new int[] {2, 4, 4, 4}, new int[] {2, 3, 4, 3},
		new int[] {3, 5, 6, 10}, new int[] {3, 4, 6, 5}, new int[] {3, 3, 6, 2},
		new int[] {4, 5, 0, 300}, new int[] {4, 4, 0, 70}, new int[] {4, 3, 0, 20},
		new int[] {5, 5, 0, 200}, new int[] {5, 4, 0, 55}, new int[] {5, 3, 0, 18},
		new int[] {6, 5, 0, 150}, new int[] {6, 4, 0, 40}, new int[] {6, 3, 0, 15},
		new int[] {7, 5, 0, 120}, new int[] {7, 4, 0, 35}, new int[] {7, 3, 0, 10}
	};

	/// <summary>
	/// Same rows in the same order as PRIZE_MAPS; only a few multipliers differ, for example four
	/// of symbol 1 pays 180 instead of 150. An index therefore names the same symbol and count in
	/// both tables.
	/// </summary>
	public static int[][] PRIZE_MAPS_TQS = new int[][]
	{
		new int[] {1, 5, 1, 0}, new int[] {1, 4, 0, 180}, new int[] {1, 3, 0, 35},
		new int[] {2, 5, 5, 5}, new int[] {2, 4, 4, 4}, new int[] {2, 3, 4, 3},
		new int[] {3, 5, 6, 10}, new int[] {3, 4, 6, 5}, new int[] {3, 3, 6, 2},
		new int[] {4, 5, 0, 300}, new int[] {4, 4, 0, 70}, new int[] {4, 3, 0, 20},
		new int[] {5, 5, 0, 200}, new int[] {5, 4, 0, 55}, new int[] {5, 3, 0, 18},
		new int[] {6, 5, 0, 120}, new int[] {6, 4, 0, 40}, new int[] {6, 3, 0, 15},
		new int[] {7, 5, 0, 120}, new int[] {7, 4, 0, 30}, new int[] {7, 3, 0, 10}
	};

	/// <summary>
	/// Same row order again. Three of symbol 1 pays 30, four of symbol 4 pays 80 and five of symbol
	/// 7 pays 100.
	/// </summary>
	public static int[][] PRIZE_MAPS_TDK = new int[][]
	{
		new int[] {1, 5, 1, 0}, new int[] {1, 4, 0, 150}, new int[] {1, 3, 0, 30},
		new int[] {2, 5, 5, 5}, new int[] {2, 4, 4, 4}, new int[] {2, 3, 4, 3},
		new int[] {3, 5, 6, 10}, new int[] {3, 4, 6, 5}, new int[] {3, 3, 6, 2},
		new int[] {4, 5, 0, 300}, new int[] {4, 4, 0, 80}, new int[] {4, 3, 0, 20},
		new int[] {5, 5, 0, 200}, new int[] {5, 4, 0, 55}, new int[] {5, 3, 0, 18},
		new int[] {6, 5, 0, 150}, new int[] {6, 4, 0, 40}, new int[] {6, 3, 0, 15},
		new int[] {7, 5, 0, 100}, new int[] {7, 4, 0, 35}, new int[] {7, 3, 0, 10}
	};

	// The 15-line game: symbols 1-12, no free spins; the bonus rows start the fireworks.
	public static int[][] PRIZE_MAPS_THAPNHI = new int[][]
	{
		new int[] {1, 5, 1, 0}, new int[] {1, 4, 0, 1200}, new int[] {1, 3, 0, 250},
		new int[] {2, 5, 5, 5}, new int[] {2, 4, 4, 4}, new int[] {2, 3, 4, 4},
		new int[] {3, 5, 0, 2500}, new int[] {3, 4, 0, 500}, new int[] {3, 3, 0, 130},
		new int[] {4, 5, 0, 2000}, new int[] {4, 4, 0, 450}, new int[] {4, 3, 0, 120},
		new int[] {5, 5, 0, 1500}, new int[] {5, 4, 0, 400}, new int[] {5, 3, 0, 100},
		new int[] {6, 5, 0, 1300}, new int[] {6, 4, 0, 320}, new int[] {6, 3, 0, 90},
		new int[] {7, 5, 0, 1000}, new int[] {7, 4, 0, 260}, new int[] {7, 3, 0, 80},
		new int[] {8, 5, 0, 900}, new int[] {8, 4, 0, 230}, new int[] {8, 3, 0, 70},
		new int[] {9, 5, 0, 800}, new int[] {9, 4, 0, 200}, new int[] {9, 3, 0, 60},
		new int[] {10, 5, 0, 600}, new int[] {10, 4, 0, 180}, new int[] {10, 3, 0, 50},
		new int[] {11, 5, 0, 500}, new int[] {11, 4, 0, 150}, new int[] {11, 3, 0, 50},
		new int[] {12, 5, 0, 400}, new int[] {12, 4, 0, 130}, new int[] {12, 3, 0, 40}
	};

	/// <summary>
	/// Finds the row for symbol and count in PRIZE_MAPS. For example, (4, 4) gives index 10, the
	/// row {4, 4, 0, 70}, which pays 70 x bet, or 7000 at a bet of 100.
	/// </summary>
	public static int GetPrizeIndex(int symbol, int count)
	{
		return Find(PRIZE_MAPS, symbol, count);
	}

	public static int GetPrizeIndexTQS(int symbol, int count)
	{
		return Find(PRIZE_MAPS_TQS, symbol, count);
	}

	public static int GetPrizeIndexTDK(int symbol, int count)
	{
		return Find(PRIZE_MAPS_TDK, symbol, count);
	}

	public static int GetPrizeIndexTNS(int symbol, int count)
	{
		return Find(PRIZE_MAPS_THAPNHI, symbol, count);
	}

	/// <summary>
	/// A linear scan returning the first matching row. No table repeats a symbol and count pair, so
	/// the match is unique.
	/// </summary>
	static int Find(int[][] map, int symbol, int count)
	{
		for (int i = 0; i < map.Length; i++)
		{
			if (map[i][0] == symbol && map[i][1] == count)
			{
				return i;
			}
		}
		// Returned for counts below three or for a symbol the table lacks, such as symbol 8 in the
		// 7-symbol tables. SpinFree treats it as a line that pays nothing.
		return -1;
	}
}

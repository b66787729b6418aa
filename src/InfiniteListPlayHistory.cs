/// <summary>
/// One Tai Xiu round the player bet on.
/// </summary>
public class PlayHistoryItem
{
	public string Id;
	public string Time;
	public string Bet;
	public string StarBet;
	public string Refund;
	public string Result;
	public string Win;
	public int TotalDice;
}

/// <summary>
/// The player's Tai Xiu history list.
/// </summary>
public class InfiniteListPlayHistory : InfiniteListPopulator
{
	protected override string RowText(object item)
	{
		PlayHistoryItem row = (PlayHistoryItem)item;
		return string.Join("\t", row.Id, row.Time, row.Bet, row.StarBet, row.Refund, row.Result, row.Win);
	}
}

/// <summary>
/// One leaderboard row: two players side by side, the right half empty on an odd last row.
/// </summary>
public class TXLeaderboardItem
{
	public string Id;
	public string Name;
	public string Bet;
	public string Id2;
	public string Name2;
	public string Bet2;
}

/// <summary>
/// The Tai Xiu daily leaderboard list.
/// </summary>
public class InfiniteTXListLeaderboard : InfiniteListPopulator
{
	protected override string RowText(object item)
	{
		TXLeaderboardItem row = (TXLeaderboardItem)item;
		return string.Join("\t", row.Id, row.Name, row.Bet, row.Id2, row.Name2, row.Bet2).TrimEnd('\t');
	}
}

/// <summary>
/// One trade of the trade history; its text is the list row.
/// </summary>
public class TradeItem
{
	public string Id;
	public string Time;
	public string StarArise;
	public string Balance;
	public string Description;

	public override string ToString()
	{
		return string.Join("\t", Id, Time, StarArise, Balance, Description);
	}
}

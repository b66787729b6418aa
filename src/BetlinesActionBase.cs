/// <summary>
/// The bet lines chosen on the screen, by line - 1; null until the screen builds them.
/// </summary>
public abstract class BetlinesActionBase : ActionBase
{
	public static bool[] choosedLines;
}

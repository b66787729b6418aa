/// <summary>
/// The reels' shared state: a column stops on the result once its flag is set.
/// </summary>
public abstract class IngameSpinBase : ActionBase
{
	public static bool[] needStop = new bool[5];
}

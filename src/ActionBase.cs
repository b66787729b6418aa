using HutongGames.PlayMaker;

/// <summary>
/// Base of the game's actions: the one shared GameState and the free-spin round counters.
/// </summary>
public abstract class ActionBase : FsmStateAction
{
	public static GameState gameState = new GameState();

	// Free spins played and chips they won since the free-spin result screen was last closed.
	public static int freeSpinDone;
	public static long freeSpinEarned;
}

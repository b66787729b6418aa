using System.Collections.Generic;
using HutongGames.PlayMaker;

/// <summary>
/// The dig bonus round's state, shared by its actions: the next pick in the bonus data, the digs
/// left, the holes being dug (one bit per pick), the chips dug, the lucky board's values and the
/// hole that opened it, and the round's labels.
/// </summary>
public abstract class GolddiggingActionBase : ActionBase
{
	public static bool isRunning;
	public static int dataIdx;
	public static int remainingTimes;
	public static int diggingStates;
	public static long totalDigged;
	public static List<int> luckValues = new List<int>();
	public static Fsm luckyHoleFsm;
	public static UILabel timesText;
	public static UILabel multiplierText;
}

/// <summary>
/// The HaiDao bonus plays the dig round with the same state.
/// </summary>
public abstract class HaiDaoActionBase : GolddiggingActionBase
{
}

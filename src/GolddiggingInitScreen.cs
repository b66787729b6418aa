using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Starts a gold-digging (or HaiDao) round: takes the times and multiplier labels, sets the digs
/// left from the bonus game, starts chipsBonus from the free room's balance and resets the round's
/// shared state.
/// </summary>
public class GolddiggingInitScreen : GolddiggingActionBase {
	[RequiredField, CheckForComponent(typeof(UILabel))]
	public FsmGameObject times;
	[RequiredField, CheckForComponent(typeof(UILabel))]
	public FsmGameObject multiplier;

	public override void OnEnter ()
	{
		base.OnEnter ();

		timesText = times.Value.GetComponent<UILabel>();
		multiplierText = multiplier.Value.GetComponent<UILabel>();

		dataIdx = 0;
		remainingTimes = gameState.spinResult.bonusGameInfo.times;
		diggingStates = 0;
		totalDigged = 0;
		gameState.userInfo.chipsBonus = long.Parse(PlayerPrefs.GetString("free/chips", PlayerPrefs.GetInt("free/chips").ToString()));
		luckValues.Clear();
		luckyHoleFsm = null;

		timesText.text = remainingTimes.ToString();
		multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier.ToString();
		Finish();
	}
}

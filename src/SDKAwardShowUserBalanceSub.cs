/*
 * Each time the state is entered, tweens a main and a sub balance label to the user's first- and
 * second-account chip counts.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class SDKAwardShowUserBalanceSub : ActionBase
{
	[RequiredField]
	[CheckForComponent(typeof(UILabelIncrement))]
	public FsmGameObject mainBalanceLabel;

	[RequiredField]
	[CheckForComponent(typeof(UILabelIncrement))]
	public FsmGameObject subBalanceLabel;

	protected UILabelIncrement mainBalance;
	protected UILabelIncrement subBalance;

	/// <summary>
	/// Components are looked up once here, so swapping the target objects later has no effect.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		mainBalance = mainBalanceLabel.Value.GetComponent<UILabelIncrement>();
		subBalance = subBalanceLabel.Value.GetComponent<UILabelIncrement>();
	}

	public override void OnEnter()
	{
		base.OnEnter();
		
		mainBalance.TweenValue(gameState.userInfo.acc1Chips);
		subBalance.TweenValue(gameState.userInfo.acc2Chips);

		Finish();
	}
}

/*
 * Tweens the balance label to the user's first-account chip count; the label component is looked
 * up once at wake.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class SDKAwardShowUserBalance : ActionBase
{
	[RequiredField]
	[CheckForComponent(typeof(UILabelIncrement))]
	public FsmGameObject balanceLabel;

	protected UILabelIncrement balance;

	public override void Awake()
	{
		base.Awake();

		balance = balanceLabel.Value.GetComponent<UILabelIncrement>();
	}

	public override void OnEnter()
	{
		base.OnEnter();

		balance.TweenValue(gameState.userInfo.acc1Chips);

		Finish();
	}
}

/*
 * Does no work of its own; it runs the base entry logic and finishes.
 */
using UnityEngine;

using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class SettingsShowStarSafe : ActionBase
{
	public override void OnEnter()
	{
		base.OnEnter();

		Finish();
	}
}

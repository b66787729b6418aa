using UnityEngine;
using HutongGames.PlayMaker;

public class IngameBackToLobby : IngameActionBase
{
	public override void OnEnter()
	{
		// Does nothing beyond the base entry and finishes at once.
		base.OnEnter();
		
		Finish();
	}
}

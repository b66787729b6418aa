/*
 * Activates the highlight sprite at index positionHl, which must lie within spriteHls.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class DoubleDownShowResultHl12 : ActionBase {
	[RequiredField]
	public FsmInt positionHl;

	[RequiredField]
	public GameObject[] spriteHls;

	public override void OnEnter ()
	{
		base.OnEnter ();
		spriteHls[positionHl.Value].SetActive(true);
		Finish();
	}
}

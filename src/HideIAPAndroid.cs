/*
 * Deactivates every listed game object, then finishes; an empty array hides nothing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class HideIAPAndroid : ActionBase
{
    [RequiredField]
	public FsmGameObject[] itemToHide;
	
	public override void OnEnter()
	{
		base.OnEnter();

        foreach (FsmGameObject item in itemToHide)
        {
            item.Value.SetActive(false);
        }
		
		Finish();
	}
}

/*
 * Opens the screen named in the event string data under the owner. It instantiates the screen from
 * Resources on first use, or reactivates the existing copy, then pushes it on a static stack
 * shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class MainCreateScreen : FsmStateAction
{
	protected Transform transform;
	[HideInInspector]
	public static Stack<GameObject> screenStack = new Stack<GameObject>();

	public override void OnEnter()
	{
		base.OnEnter();

		if (transform == null)
		{
			transform = Owner.transform;
		}

		// Unity names instantiated objects with a "(Clone)" suffix, so this finds an earlier copy.
		var screen = transform.Find(Fsm.EventData.StringData + "(Clone)");
		if (screen == null)
		{
			var go = Object.Instantiate(Resources.Load(Fsm.EventData.StringData)) as GameObject;
			screen = go.transform;
			screen.parent = transform;
			screen.localPosition = Vector3.zero;
			screen.localScale = new Vector3(1, 1, 1);
			go.SetActive(true);
		}
		else
		{
			screen.gameObject.SetActive(true);
		}
		screenStack.Push(screen.gameObject);

		Finish();
	}
}

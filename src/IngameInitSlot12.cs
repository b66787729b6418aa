/*
 * Resets a slot cell: hides bg-hilight if present and shows the icon with a random sprite.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameInitSlot12 : ActionBase
{
	public override void OnEnter ()
	{
		base.OnEnter ();
		Transform owner = Owner.gameObject.transform; 
		if (owner.Find("bg-hilight") != null) {
			owner.Find("bg-hilight").gameObject.SetActive (false);
		}
		owner.Find ("icon").gameObject.SetActive (true);

		// The integer Random.Range excludes its maximum, so sprite names run from 1 to 12.
		int iconIdx = Random.Range (1, 13);
		UISprite icon = owner.Find ("icon").gameObject.GetComponent<UISprite>();
		icon.spriteName = iconIdx.ToString ();
		icon.MakePixelPerfect ();
		Finish();
	}
}

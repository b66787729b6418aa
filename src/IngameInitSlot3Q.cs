/*
 * Gives one slot a fresh random face: it hides the optional highlight, shows the icon, picks an
 * icon from 1 to 7, and uses the bonus background only for icon 2.
 */
using UnityEngine;

public class IngameInitSlot3Q : ActionBase {
		
	public override void OnEnter ()
	{
		base.OnEnter ();
		
		Transform trans = this.Owner.gameObject.transform;
		if(trans.Find("bg-hilight") != null)
			trans.Find("bg-hilight").gameObject.SetActive(false);
		trans.Find("icon").gameObject.SetActive(true);
		// Unity's integer Random.Range excludes its upper bound, so iconId is 1 to 7.
		int iconId = Random.Range(1, 8);
		UISprite iconSprite = trans.Find("icon").gameObject.GetComponent<UISprite>();
		iconSprite.spriteName = iconId.ToString();
		iconSprite.MakePixelPerfect();
		if(iconId == 2)
			trans.GetComponent<UISprite>().spriteName = "icon-bonus-bg";
		else
			trans.GetComponent<UISprite>().spriteName = "icon-bg";

		Finish ();
		return;
	}

}

/*
 * Shows the slot's bg-hilight child. It plays that child's sprite animation when its IconFrame is
 * enabled, otherwise the SlotHilight12 clip on the slot.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameHilight12 : ActionBase
{
	public override void OnEnter ()
	{
		base.OnEnter ();

		// Ani play
		GameObject spriteAnimation = Owner.gameObject.transform.Find ("bg-hilight").gameObject;
		UISprite background = spriteAnimation.GetComponent<UISprite> ();
		UISpriteAnimation animation = spriteAnimation.GetComponent<UISpriteAnimation>();
		bool hasBonus = spriteAnimation.GetComponent<IconFrame>().enabled;
		spriteAnimation.SetActive (true);
		if(hasBonus)
		{
			animation.enabled = true;
			animation.Play ();			
		}
		else
		{
			// PlayMode.StopAll halts other clips on this Animation before playing.
			Owner.gameObject.GetComponent<Animation>().Play ("SlotHilight12", PlayMode.StopAll);	
		}
		Finish();
	}

}

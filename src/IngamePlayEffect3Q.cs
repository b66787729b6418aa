/*
 * Plays the win animation and sound for the last spin, then raises effectEvent. OnEnter checks the
 * spin result in this order: jackpot, bonus game, no chips (which finishes with no effect and no
 * event), free spins, big win, and otherwise a normal win. Jackpot and big win stop the main sound
 * and set _isWaitTime, so OnUpdate also waits on a timer. The other cases end as soon as the
 * animation stops.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngamePlayEffect3Q : ActionBase {

	[RequiredField]
	[CheckForComponent(typeof(Animation))]
	public FsmOwnerDefault gameObject;

	[RequiredField]
	public FsmGameObject Effect;
	
	[RequiredField]
	[UIHint(UIHint.Animation)]
	public FsmString winAnimation;
	
	[RequiredField]
	[ObjectType(typeof(AudioClip))]
	public FsmObject winClip;
	
	[RequiredField]
	[UIHint(UIHint.Animation)]
	public FsmString bigWinAnimation;
	
	[RequiredField]
	[ObjectType(typeof(AudioClip))]
	public FsmObject bigWinClip;
	
	[RequiredField]
	[UIHint(UIHint.Animation)]
	public FsmString jackpotAnimation;
	
	[RequiredField]
	[ObjectType(typeof(AudioClip))]
	public FsmObject jackpotClip;
	
	[RequiredField]
	[ObjectType(typeof(AudioClip))]
	public FsmObject bonusGameClip;
	
	[RequiredField]
	[ObjectType(typeof(AudioClip))]
	public FsmObject freeSpinClip;

	[RequiredField]
	public FsmEvent effectEvent;

	protected AnimationState anim;

	[RequiredField]
	public FsmFloat waitTime;
	
	[RequiredField]
	public FsmFloat waitTimeExtend;
	
	private bool _isWaitTime;
	
	private float timer;

	public override void OnEnter ()
	{
		base.OnEnter ();
		
		timer = 0;
		
		_isWaitTime = false;
		
		GameObject go = this.Fsm.GetOwnerDefaultTarget(gameObject);
		AudioClip aClip;
		// The bonus case is checked before winChips == 0, so a bonus with no chips still plays the
		// win effect.
		if(gameState.spinResult.isWinJackpot){
			Fsm.BroadcastEvent ("SOUND / Stop Main Sound");
			_isWaitTime = true;
			anim = go.GetComponent<Animation>()[jackpotAnimation.Value];
			aClip = jackpotClip.Value as AudioClip;
		}else if(gameState.spinResult.bonusGameInfo != null){
			anim = go.GetComponent<Animation>()[winAnimation.Value];
			aClip = winClip.Value as AudioClip;
		}else if(gameState.spinResult.winChips == 0){
			Finish();
			return;
		}else if(gameState.spinResult.freeSpins > 0){
			anim = go.GetComponent<Animation>()[winAnimation.Value];
			aClip = winClip.Value as AudioClip;
		}else{
			// Example: with a bet of 100, winChips of 8000 is a big win when enableIAP is set,
			// while 7999 plays the normal win.
			if(gameState.spinResult.winChips >= 80*gameState.roomInfo[gameState.roomId].bet
				&& gameState.enableIAP){
				Fsm.BroadcastEvent ("SOUND / Stop Main Sound");
				_isWaitTime = true;
				anim = go.GetComponent<Animation>()[bigWinAnimation.Value];
				aClip = bigWinClip.Value as AudioClip;
			}else{
				anim = go.GetComponent<Animation>()[winAnimation.Value];
				aClip = winClip.Value as AudioClip;
			}
		}

		// PlayMode.StopAll stops any other clip on the Animation before the chosen state starts.
		go.GetComponent<Animation>().Play(anim.name, PlayMode.StopAll);
		Effect.Value.SetActive(true);
		AudioSource.PlayClipAtPoint(aClip, go.transform.position);
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		// During autospin the timer counts from entry, and the action ends at the first update
		// where waitTime has passed and the animation is done. Without autospin the timer counts
		// only after the animation is done and then needs waitTimeExtend more. An animation counts
		// as done once its state is disabled or its time exceeds its length.
		if(gameState.isAutoSpin && _isWaitTime){
			timer += Time.deltaTime;
			if(timer >= waitTime.Value){
				if (!anim.enabled || anim.time > anim.length) {
					Fsm.Event (effectEvent);
					Finish ();
				}
			}
		}else if(_isWaitTime){
			if(!anim.enabled || anim.time > anim.length){
				timer += Time.deltaTime;
				if(timer >= waitTimeExtend.Value){
					Fsm.Event (effectEvent);
					Finish ();
				}
			}
		}else{
			if (!anim.enabled || anim.time > anim.length) {
				Fsm.Event (effectEvent);
				Finish ();
			}
		}
	}

}

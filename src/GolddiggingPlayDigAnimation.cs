/*
 * Plays a frame-by-frame dig animation on a sprite. Each update adds frame time and steps through
 * sprites dig-01 to dig-23 at a fixed rate. After the last frame it waits the trailing time, then
 * hides the sprite, sends the optional finish event and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class GolddiggingPlayDigAnimation : FsmStateAction {
		[RequiredField]
		public FsmFloat secondsPerFrame = 0.04167f;
		[RequiredField]
		public FsmFloat trailingTime = 0.5f;

		[RequiredField]
		[CheckForComponent(typeof(UISprite))]
		public FsmGameObject animationSprite;

		public FsmEvent finishEvent;

		protected const int MAX_FRAMEID = 23;
		protected UISprite animSprite;
		protected int frameId;
		protected float elapsed;

		public override void OnEnter ()
		{
				base.OnEnter ();

				frameId = 0;
				elapsed = 0;
				animSprite = animationSprite.Value.GetComponent<UISprite> ();
				animationSprite.Value.SetActive (true);
		}

		public override void OnUpdate ()
		{
				base.OnUpdate ();
				
				if (frameId < MAX_FRAMEID) {
						elapsed += Time.deltaTime;
						if (elapsed >= secondsPerFrame.Value) {
								frameId++;
								animSprite.spriteName = "dig-" + frameId.ToString ("00");
								// Subtracting keeps leftover time for the next frame instead of
								// dropping it; at most one frame advances per update.
								elapsed -= secondsPerFrame.Value;
						}
				}
				else if (elapsed < trailingTime.Value) {
						elapsed += Time.deltaTime;
				}
				else {
						animationSprite.Value.SetActive (false);
						if (finishEvent != null) Fsm.Event (finishEvent);
						Finish ();
				}
		}			
}

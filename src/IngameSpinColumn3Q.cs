/*
 * Scrolls one reel column of four slots downward each physics step. Any slot that reaches
 * bottomLimit wraps to topLimit with a new face. Faces are random until the shared needStop flag
 * for this column is set. After that, the first three wraps of slots 1 to 3 take faces from
 * spinResult.slots for this column, counted by setSlot. The next time slot 0 wraps, all slots snap
 * back to their starting positions, the result faces are applied again and stopEvent fires.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

public class IngameSpinColumn3Q : IngameSpinBase {

	[RequiredField]
	public FsmFloat topLimit = 370.57f;
	[RequiredField]
	public FsmFloat bottomLimit = -332.0641f;
	[RequiredField]
	public FsmFloat speed = 4.5f;

	[RequiredField]
	public FsmEvent stopEvent;

	// Cache
	protected Transform[] transSlots;
	protected UISprite[] spriteSlots;
	protected UISprite[] bgHighlights;
	protected Vector3[] origins;
	protected UISprite[] spriteIcons;
	protected Vector3 topLimitPos;
	protected float fbottomLimit;
	protected float fSpeed;

	protected int colId;
	protected int setSlot;

	protected ArrayList columnData;

	// Play Maker callbacks
	public override void Awake()
	{
		base.Awake();
		// PlayMaker calls OnFixedUpdate only when the FSM handles FixedUpdate.
		Fsm.HandleFixedUpdate = true;
	}

	public override void OnEnter ()
	{
		base.OnEnter ();

		// Slot references and start positions are cached once; slot 0 has no "bg-hilight", so
		// bgHighlights[0] stays null and is never written.
		if (transSlots == null) {
			transSlots = new Transform[4];
			spriteSlots = new UISprite[4];
			bgHighlights = new UISprite[4];
			origins = new Vector3[4];
			spriteIcons = new UISprite[4];
			for (int i=0; i<4; i++) {
				transSlots[i] = this.Owner.gameObject.transform.Find("Slot "+i);
				spriteSlots[i] = transSlots[i].GetComponent<UISprite>();
				if (i!=0) {
					bgHighlights[i] = transSlots[i].Find("bg-hilight").GetComponent<UISprite>();
				}
				spriteIcons[i] = transSlots[i].Find("icon").GetComponent<UISprite>();
				origins[i] = transSlots[i].localPosition;
			}
			
			topLimitPos = new Vector3(transSlots[0].localPosition.x, topLimit.Value, transSlots[0].localPosition.z);
			fbottomLimit = bottomLimit.Value;
			fSpeed = speed.Value;

			// The owner's name must be a number, so "3" gives colId 2; any other name makes
			// int.Parse throw.
			colId = int.Parse(Owner.name)-1;
		}
		// Clearing these on each entry makes the next spin read its own result.
		setSlot = 0;
		columnData = null;
	}

	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate ();

		// The step is proportional to fixedDeltaTime, so speed stays the same whatever the physics
		// rate.
		Vector3 rollTemp = Vector3.down * Time.fixedDeltaTime * fSpeed;
		Transform trans;
		for (int i = 0; i < 4; i++) {
			trans = transSlots[i];
			if (trans.localPosition.y <= fbottomLimit) {
				if (i == 0) {
					// Stopping waits for slot 0's wrap, so the three result faces are already on
					// slots 1 to 3 before the column snaps into place.
					if(needStop[colId] && setSlot == 3){
						// reset
						for (int index=0; index<4; index++) {
							// Restoring the start positions lines the slots up on their rows, and
							// the faces are written again after the snap.
							transSlots[index].localPosition = origins[index];
						}
						needStop[colId] = false;
						// Slot index k shows result entry k-1, and entry 2 gets the bonus
						// backgrounds.
						columnData = (ArrayList)gameState.spinResult.slots[colId];
						for(int index=1;index<4;index++)
						{
							spriteIcons[index].spriteName = columnData[index-1].ToString();
							spriteIcons[index].MakePixelPerfect();
							if(int.Parse(columnData[index-1].ToString()) == 2){
								spriteSlots[index].spriteName = "icon-bonus-bg";
								if(index > 0){
									bgHighlights[index].spriteName = "icon-bonus-bg2";
								}
							}
							else{
								spriteSlots[index].spriteName = "icon-bg";
								if(index > 0){
									bgHighlights[index].spriteName = "icon-bg2";
								}
							}
						}
						this.Fsm.Event(stopEvent);
						Finish();
						return;
					}else{
						// Slot 0 never shows a result entry; it keeps getting random faces while
						// the column spins.
						int iconId = Random.Range(1,8);
						spriteIcons[i].spriteName = iconId.ToString();
						spriteIcons[i].MakePixelPerfect();
						
						if(iconId == 2)
							spriteSlots[i].spriteName = "icon-bonus-bg";
						else
							spriteSlots[i].spriteName = "icon-bg";
					}
				} else {
					if(!needStop[colId]){
						int iconId = Random.Range(1,8);
						spriteIcons[i].spriteName = iconId.ToString();
						spriteIcons[i].MakePixelPerfect();
						
						if(iconId == 2)
							spriteSlots[i].spriteName = "icon-bonus-bg";
						else
							spriteSlots[i].spriteName = "icon-bg";

					}else{
						// Once three result faces are placed, later wraps of slots 1 to 3 leave
						// their faces unchanged.
						if(setSlot < 3){
							if(columnData == null){
								columnData = (ArrayList)gameState.spinResult.slots[colId];
							}
							spriteIcons[i].spriteName = columnData[i-1].ToString();
							spriteIcons[i].MakePixelPerfect();
							if(int.Parse(columnData[i-1].ToString()) == 2){
								spriteSlots[i].spriteName = "icon-bonus-bg";
								if(i > 0){
									bgHighlights[i].spriteName = "icon-bonus-bg2";
								}
							}
							else{
								spriteSlots[i].spriteName = "icon-bg";
								if(i > 0){
									bgHighlights[i].spriteName = "icon-bg2";
								}
							}
							setSlot++;
						}
					}
				}

				// The wrapped slot takes slot 0's starting x and z with y set to topLimit, and it
				// is still moved by this step's translate.
				trans.localPosition = topLimitPos;
			}
			trans.Translate(rollTemp);
		}
	}
}

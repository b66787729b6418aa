/*
 * Sets up the reel board for the current room. It caches the FSM of each of 15 slot objects, maps
 * gameState.roomId to a room index, and loads the background texture "3q" plus that index from
 * Resources. It then points every slot, icon and optional highlight sprite under rows "1" to "5"
 * at that room's atlas.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameInitRoom3Q : IngameHilightBase {

	[RequiredField]
	public FsmGameObject[] slots;

	[RequiredField]
	public FsmGameObject[] roomAtlases;

	[RequiredField]
	public FsmGameObject slotsBackground;

	public override void OnEnter ()
	{
		base.OnEnter ();
		
		// Initial hilight
		if (hilightSlotFsms == null) {
			hilightSlotFsms = new Fsm[15];
		}
		for (int i=0; i<15; i++) {
			hilightSlotFsms[i] = slots[i].Value.GetComponent<PlayMakerFSM>().Fsm;
		}

		int roomIndex = 0; 
		// Room ids 4, 5 and 6 map to indexes 1, 2 and 3, and any other id falls back to 0. For
		// example, roomId 5 loads "3q2" and uses roomAtlases[2], so roomAtlases needs at least
		// four entries.
		if (gameState.roomId == 4) {
			roomIndex = 1;
		} else if (gameState.roomId == 5) {
			roomIndex = 2;
		} else if (gameState.roomId == 6) {
			roomIndex = 3;
		}

		// init backgroud slots
		Object texture = Resources.Load("3q" + roomIndex);
		slotsBackground.Value.GetComponent<UITexture>().mainTexture = texture as Texture;

		//init atlas
		UIAtlas atlas = roomAtlases[roomIndex].Value.GetComponent<UIAtlas>();
		Transform transParent = this.Owner.transform;
		for (int row = 1; row <= 5; row++) 
		{
			// Each row must contain "Slot 0" to "Slot 3", and each slot must have an "icon" child;
			// only "bg-hilight" may be absent.
			for (int col = 0; col <= 3; col++) 
			{
				Transform trans = transParent.Find(row + "/Slot " + col);
				trans.GetComponent<UISprite>().atlas = atlas;
				trans.Find ("icon").GetComponent<UISprite>().atlas = atlas;
				Transform bgHilight = trans.Find("bg-hilight");
				if(bgHilight != null){
					bgHilight.GetComponent<UISprite>().atlas = atlas;
				}
			}
		}
		
		Finish ();
	}

}

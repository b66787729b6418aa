/*
 * Prepares a room screen. It caches the FSMs of 15 slot objects, then picks a room index from the
 * room id. That index chooses the background texture from Resources and the atlas given to every
 * slot sprite under the owner.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameInitRoomTDK : IngameHilightBase
{

	[RequiredField]
	public FsmGameObject[] slots;

	[RequiredField]
	public FsmGameObject[] roomAtlases;

	[RequiredField]
	public FsmGameObject slotsBackground;

	public override void OnEnter()
	{
		base.OnEnter();
		// The array is made once and reused. `slots` must hold at least 15 entries.
		if (hilightSlotFsms == null)
		{
			hilightSlotFsms = new Fsm[15];
		}
		for (int i = 0; i < 15; i++)
		{
			hilightSlotFsms[i] = slots[i].Value.GetComponent<PlayMakerFSM>().Fsm;
		}

		int roomIndex = 0;
		// Rooms 4–6 and 8–10 map to indexes 1–3. Room 7 and any other id use 0.
		switch (gameState.roomId)
		{
		case 4:
			roomIndex = 1;
			break;
		case 5:
			roomIndex = 2;
			break;
		case 6:
			roomIndex = 3;
			break;
		case 7:
			roomIndex = 0;
			break;
		case 8:
			roomIndex = 1;
			break;
		case 9:
			roomIndex = 2;
			break;
		case 10:
			roomIndex = 3;
			break;
		}
		// If no asset matches, `texture` is null and the `as` cast assigns null.
		Object texture = Resources.Load("tdk" + roomIndex);
		slotsBackground.Value.GetComponent<UITexture>().mainTexture = (texture as Texture);
		UIAtlas atlas = roomAtlases[roomIndex].Value.GetComponent<UIAtlas>();
		Transform transParent = base.Owner.transform;
		// Walks five children named 1 to 5, each with "Slot 0" to "Slot 3" and an "icon" child.
		// The "bg-hilight" child may be missing.
		for (int j = 1; j <= 5; j++)
		{
			for (int k = 0; k <= 3; k++)
			{
				Transform trans = transParent.Find(j + "/Slot " + k);		
				trans.GetComponent<UISprite>().atlas = atlas;
				trans.Find("icon").GetComponent<UISprite>().atlas = atlas;
				Transform bgHilight = trans.Find("bg-hilight");
				if (bgHilight != null)
				{
					bgHilight.GetComponent<UISprite>().atlas = atlas;
				}
			}
		}
		Finish();
	}
}

using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;
using UnityEngine;

/// <summary>
/// Enters the room given by roomId (-1 takes the player back to the lobby) and sets its bet lines.
/// Room 0 plays for free on the device, from the "free/" values that WSSpin and LobbyInitScreen
/// keep.
/// </summary>
public class LobbyChooseRoom : ActionBase
{
	[RequiredField]
	public FsmInt roomId;

	public override void OnEnter()
	{
		base.OnEnter();

		gameState.roomId = roomId.Value;
		if (gameState.roomId == 0)
		{
			gameState.userInfo.chips = PlayerPrefs.GetInt("free/chips");
			gameState.betLinesText = PlayerPrefs.GetString("free/bet", "[1]");
			gameState.userInfo.freeSpins = PlayerPrefs.GetInt("free/freeSpins");
			gameState.roomInfo[0].jackpot = PlayerPrefs.GetInt("free/jackpot");
		}
		if (gameState.roomId != -1)
		{
			gameState.betLines = (ArrayList)JSON.JsonDecode(gameState.betLinesText);
		}

		Finish();
	}
}

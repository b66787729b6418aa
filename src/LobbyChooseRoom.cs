using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;
using UnityEngine;

/// <summary>
/// Enters the room given by roomId (-1 takes the player back to the lobby) and sets its bet lines;
/// each room builds its own pay line highlights.
/// Room 0 plays for free on the device, from the "free/" values that WSSpin and LobbyInitScreen
/// keep; the account's chips and free spins are kept aside meanwhile and put back when it is left.
/// </summary>
public class LobbyChooseRoom : ActionBase
{
	[RequiredField]
	public FsmInt roomId;

	static long accountChips;
	static int accountFreeSpins;

	public override void OnEnter()
	{
		base.OnEnter();

		int previousRoomId = gameState.roomId;
		gameState.roomId = roomId.Value;
		if (gameState.roomId == 0)
		{
			accountChips = gameState.userInfo.chips;
			accountFreeSpins = gameState.userInfo.freeSpins;
			gameState.userInfo.chips = long.Parse(PlayerPrefs.GetString("free/chips", PlayerPrefs.GetInt("free/chips").ToString()));
			gameState.betLinesText = PlayerPrefs.GetString("free/bet", "[1]");
			gameState.userInfo.freeSpins = PlayerPrefs.GetInt("free/freeSpins");
			gameState.roomInfo[0].jackpot = PlayerPrefs.GetInt("free/jackpot");
		}
		else if (previousRoomId == 0)
		{
			gameState.userInfo.chips = accountChips;
			gameState.userInfo.freeSpins = accountFreeSpins;
		}
		if (gameState.roomId != -1)
		{
			IngameHilightBase.hilightLines = null;
			IngameHilightBase.hilightCells = null;
			gameState.betLines = (ArrayList)JSON.JsonDecode(gameState.betLinesText);
		}

		Finish();
	}
}

/*
 * Plays one double-down round. Room 0 is settled locally with a random roll and stored chips.
 * Other rooms build a service path and rely on the success and error overrides. Every outcome sets
 * `WinChip` and `ZRotation` and fires a win, lose or fail event.
 */
using HutongGames.PlayMaker;
using System.Collections;
using UnityEngine;

public class WSDoubleDownPlayTDK : WSBase
{
	[RequiredField]
	public FsmString Choice;

	[RequiredField]
	public FsmString WinChip;

	[RequiredField]
	public FsmInt Round;

	[RequiredField]
	public FsmFloat ZRotation;

	[RequiredField]
	public FsmEvent winEvent;

	[RequiredField]
	public FsmEvent loseEvent;

	[RequiredField]
	public FsmEvent failEvent;

	private int _choice;

	private int[] _zPig = new int[]
	{
		+5,
		+10,
		+15,
		+20,
		+25,
		+30,
		+35
	};

	private int[] _zLobster = new int[]
	{
		50,
		55,
		60,
		65,
		70,
		75,
		80,
		85
	};
	
	public override void OnEnter ()
	{
		if (gameState.roomId == 0) {
			// The last win is removed first and, on a win, added back doubled. With 100 at stake,
			// chips go −100 then +200 (net +100) on a win, and −100 on a loss.
			gameState.userInfo.chips -= gameState.lastWinChip;
			PlayerPrefs.SetString ("free/chips", gameState.userInfo.chips.ToString ());

			// The round counter is kept in PlayerPrefs and grows by one each local play.
			int round = PlayerPrefs.GetInt ("RoundDD");
			Round.Value = round + 1;
			PlayerPrefs.SetInt ("RoundDD", Round.Value);
			gameState.roundDoubleDown = Round.Value;

			//random win or lose
			int roll = Random.Range (0, 100);

			// `Random.Range(0, 100)` gives 0–99, so 70 of the 100 values win.
			if (roll < 70) {
					WinChip.Value = (gameState.lastWinChip * 2).ToString ();
					gameState.lastWinChip = long.Parse (WinChip.Value);
					gameState.userInfo.chips += gameState.lastWinChip;
					PlayerPrefs.SetString ("free/chips", gameState.userInfo.chips.ToString ());

					if (Choice.Value == "Pig") {
						CalculateZRotation (true);
					} else {
						CalculateZRotation (false);
					}

					// The stake reported here is half the new, already doubled `lastWinChip`.
					DeltaDNAManager.PlayerBetDoubleDown (gameState.roomId, Round.Value, gameState.lastWinChip / 2, gameState.lastWinChip, gameState.userInfo.chips);
					Fsm.Event (winEvent);
					Finish ();

			} else {
				if (Choice.Value == "Pig") {
					CalculateZRotation (false);
				} else {
					CalculateZRotation (true);
				}
				DeltaDNAManager.PlayerBetDoubleDown (gameState.roomId, Round.Value, gameState.lastWinChip, 0, gameState.userInfo.chips);
				WinChip.Value = "0";
				gameState.lastWinChip = 0;
				Fsm.Event (loseEvent);
				Finish ();
			}
			Finish ();
		} else {
			// "Pig" is sent as 0 and any other choice as 1.
			_choice = Choice.Value == "Pig" ? 0 : 1;
			service = "DoubleDownPlay/" + gameState.userInfo.token + "/" + gameState.doubledownId + "/" + _choice;
			base.OnEnter ();
		}

	}
	
	protected override void ProcessIOError (string error)
	{
		DeltaDNAManager.Error (gameState.roomId, error, DeltaDNAManager.ErrorAction.DOUBLEDOWN);
		MessageBox.ShowNotification (error);
		Fsm.Event (failEvent);
	}
	
	protected override void ProcessErrorResult (int code, string message)
	{
		DeltaDNAManager.Error (gameState.roomId, code, message, DeltaDNAManager.ErrorAction.DOUBLEDOWN);
		MessageBox.ShowNotification (message);
		Fsm.Event (failEvent);
	}
	
	protected override void ProcessSuccessResult (IDictionary result)
	{
		// A result without "chips" fires no event and only finishes.
		if (result != null && result.Contains ("chips")) {
			gameState.userInfo.chips = long.Parse (result ["chips"].ToString ());
			WinChip.Value = result ["win"].ToString ();
			// This is reported before `lastWinChip` is overwritten, so the old value goes out as
			// the stake.
			DeltaDNAManager.PlayerBetDoubleDown (gameState.roomId, Round.Value, gameState.lastWinChip, long.Parse (WinChip.Value), gameState.userInfo.chips);
			gameState.lastWinChip = long.Parse (WinChip.Value);
			Round.Value = int.Parse (result ["round"].ToString ());
			gameState.roundDoubleDown = Round.Value;
			
			// A win of zero counts as a loss.
			if (long.Parse (WinChip.Value) > 0) {
				if (Choice.Value == "Pig") {
					CalculateZRotation (true);
				} else {
					CalculateZRotation (false);
				}
				Fsm.Event (winEvent);
				Finish ();
			} else {
				if (Choice.Value == "Pig") {
					CalculateZRotation (false);
				} else {
					CalculateZRotation (true);
				}
				Fsm.Event (loseEvent);
				Finish ();
			}
		}
		Finish ();
	}

	/// <summary>
	/// The integer overload excludes the upper bound. `true` yields 20–149 and `false` yields
	/// 200–349. A winning Pig choice and a losing non-Pig choice both pass `true`.
	/// </summary>
	private void CalculateZRotation(bool isPig){
		if (isPig) {
			ZRotation.Value = Random.Range (20, 150);
		} else {
			ZRotation.Value = Random.Range (200, 350);
		}
	}
}

/*
 * Steps through the spin's pay lines, one per entry. Each entry hides the previous line, its cell
 * frame and win label, and stops its slots' highlight. It then shows the next line with its win
 * text and highlights the matched slots. hilightLine counts the lines shown; when it equals the
 * pay line count, it resets to 0 and finishEvent is sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Vectrosity;

public class IngameHilightLine12 : IngameHilightBase{
	[RequiredField]
	public FsmEvent finishEvent;

	protected PayLine payLine;
	public GameObject[] lineWins;

	public override void OnEnter ()
	{
		base.OnEnter ();
		
		// payLine still holds the line shown on the previous entry of this instance, so it must be
		// hidden before being replaced.
		if(hilightLine > 0)
		{
			// Remove hilight
			hilightLines[payLine.line - 1].active = false;
			hilightCells[payLine.line - 1].SetActive(false);
			lineWins[payLine.line - 1].SetActive(false);
			
			// Set new pay line
			payLine = gameState.spinResult.payLines[hilightLine - 1];
			
			// Stop hilight of cell items
			foreach (object item in payLine.matched) {	
				hilightSlotFsms[int.Parse(item.ToString())].Event("SLOT / Stop Hilight");
			}				
		}
		
		// Done hilight
		if(hilightLine == gameState.spinResult.payLines.Count)
		{
			hilightLine = 0;
			
			// Done hilight
			Fsm.Event(finishEvent);
		}
		else
		{
			// Set new pay line
			payLine = gameState.spinResult.payLines[hilightLine];
			
			// Hilight
			hilightLines[payLine.line - 1].active = true;

			// Show hilight
			hilightCells[payLine.line - 1].SetActive(true);	
			lineWins[payLine.line - 1].SetActive(true);
			
			string win = string.Empty;
			// Text supplied with the result takes priority. Otherwise the prize row's third field
			// selects a fixed label for 1–5, or the fourth field times the bet is shown: 5 × bet
			// 100 formats 500.
			if(gameState.spinResult.payHilines != null)
			{
				win = gameState.spinResult.payHilines[payLine.line - 1];
			}
			else
			{
				int prizeValue = gameState.spinResult.pays[payLine.line - 1];
				int[] prize = PRIZE_MAP.PRIZE_MAPS_THAPNHI[prizeValue];
				
				switch(prize[2])
				{
				case 1:
				case 2:
				case 3:
					win =  "Hũ sao";
					break;
				case 4:
				case 5:
					win = "Pháo Hoa";
					break;
				default:
					win =  GameState.FormatLong(prize[3] * gameState.roomInfo[gameState.roomId].bet);
					break;
				}
			}
			lineWins[payLine.line - 1].GetComponentInChildren<UILabel>().text = win;
			
			// Hilight cell items
			foreach (object item in payLine.matched) {	
				hilightSlotFsms[int.Parse(item.ToString())].Event("SLOT / Hilight");
			}		
			
			hilightLine++;
		}
		
		DrawHilight();
		Finish();
	}	
}

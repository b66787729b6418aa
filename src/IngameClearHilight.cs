/*
 * Turns off the current highlight, then calls DrawHilight. hilightLine 0 hides every line and
 * cell; otherwise it hides one pay line's line and cell and sends each matched slot a
 * stop-highlight event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameClearHilight : IngameHilightBase {
		public override void OnEnter ()
		{
				base.OnEnter ();

				if (gameState.spinResult.payLines != null) {
						if (hilightLine == 0) {
								for (int i=0; i<hilightLines.Count; i++) {
										hilightLines [i].active = false;
										hilightCells [i].SetActive (false);
								}
						} 
						else {
								PayLine payLine = gameState.spinResult.payLines [hilightLine - 1];
								
								hilightLines [payLine.line - 1].active = false;
								hilightCells [payLine.line - 1].SetActive (false);
								
								foreach(object win in payLine.matched) {
										hilightSlotFsms [int.Parse (win.ToString ())].Event("SLOT / Stop Hilight");
								}
						}
				}

				DrawHilight ();
				
				Finish ();
		}
}

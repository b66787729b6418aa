/*
 * Reveals one picked luck value. It reads the next bonus data entry, adds the five pool values to
 * luckValues and removes the picked one, then writes the value scaled by the room bet onto the
 * owner's label.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class GolddiggingPickLuck : GolddiggingActionBase {
		public override void OnEnter ()
		{
				base.OnEnter ();

				Owner.GetComponent<UIButton>().isEnabled = false;
				
				int value = int.Parse(gameState.spinResult.bonusGameInfo.data[dataIdx].ToString());
				dataIdx++;

				luckValues.Add(10);
				luckValues.Add(10);
				luckValues.Add(15);
				luckValues.Add(15);
				luckValues.Add(20);
				
				// remove chosen one
				for (int i=0; i<luckValues.Count; i++) {
						// Only the first match is removed, so picking 10 leaves one 10; a value
						// not in the pool removes nothing.
						if (luckValues [i] == value) {
								luckValues.RemoveAt (i);				
								break;
						}
				}

				int bet = gameState.roomInfo[gameState.roomId].bet;
				// A bet of 2000 with value 15 gives 15*2000/1000 = 30, shown as "30K".
				if (bet >= 1000) {
						Owner.transform.Find("value").GetComponent<UILabel>().text = GameState.FormatLong(value * bet / 1000) + "K";
				}
				else {
						Owner.transform.Find("value").GetComponent<UILabel>().text = GameState.FormatLong(value * bet);
				} 
				
				Finish ();
		}
}

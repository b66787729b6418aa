/*
 * Picks columns 1 to 5 in random order without repeats across entries and writes each to columnId.
 * After all five are used, the next entry yields 0 and resets, so each cycle is five columns, then
 * a 0.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using System.Collections;

public class IngameChooseColumn : FsmStateAction {
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmInt columnId;
	
		[RequiredField]
		public FsmEvent finishEvent;
	
		protected ArrayList columnIds = new ArrayList (5);

		public override void OnEnter ()
		{
				base.OnEnter ();
	
				if (columnIds == null) {
						columnId.Value = 0;
						columnIds = new ArrayList(5);
				}
				else {
						if (columnIds.Count == 0) {
								columnIds.Add (1);
								columnIds.Add (2);
								columnIds.Add (3);
								columnIds.Add (4);
								columnIds.Add (5);
						}

						// Random.Range with int bounds excludes the maximum, so colIdx is always a
						// valid index.
						int colIdx = UnityEngine.Random.Range (0, columnIds.Count);
						columnId.Value = (int)this.columnIds [colIdx];
						columnIds.RemoveAt (colIdx);
	
						if (columnIds.Count == 0) {
								columnIds = null;
						}
				}
	
				Fsm.Event (finishEvent);
	
				Finish ();
		}
}

/*
 * Fills the result label with the formatted total dug amount only while the label is still empty,
 * so later entries keep the first text.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class GolddiggingUpdateResult : GolddiggingActionBase {
		[RequiredField]
		[CheckForComponent(typeof(UILabel))]
		public FsmGameObject resultText;

		public override void OnEnter ()
		{
				base.OnEnter ();

				if (resultText.Value.GetComponent<UILabel>().text == string.Empty) {
						Debug.Log (totalDigged);
						resultText.Value.GetComponent<UILabel>().text = GameState.FormatLong(totalDigged);
				}
				
				Finish ();
		}
}

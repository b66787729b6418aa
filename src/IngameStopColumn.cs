using HutongGames.PlayMaker;

/// <summary>
/// Asks the column that IngameChooseColumn chose to stop on the spin's result; column 0 means that
/// every column of the round has been asked, and sends allStoppedEvent.
/// </summary>
public class IngameStopColumn : IngameSpinBase
{
	[RequiredField]
	[UIHint(UIHint.Variable)]
	public FsmInt columnId;

	public FsmEvent allStoppedEvent;

	public override void OnEnter()
	{
		base.OnEnter();

		if (columnId.Value == 0)
		{
			Fsm.Event(allStoppedEvent);
		}
		else
		{
			needStop[columnId.Value - 1] = true;
		}

		Finish();
	}
}

/*
 * Clears every row of the spin history screen: the row's own label plus four child labels found by
 * exact name, so each row object needs children with those names.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class SpinhistoryInitScreen : FsmStateAction
{
	[RequiredField]
	public FsmGameObject[] rowTexts;

	public override void OnEnter()
	{
		base.OnEnter();

		for (int row = 0; row < rowTexts.Length; row++)
		{
			rowTexts[row].Value.GetComponent<UILabel>().text = string.Empty;
			rowTexts[row].Value.transform.Find("2 Phong").GetComponent<UILabel>().text = string.Empty;
			rowTexts[row].Value.transform.Find("3 SaoDat").GetComponent<UILabel>().text = string.Empty;
			rowTexts[row].Value.transform.Find("4 KetQua").GetComponent<UILabel>().text = string.Empty;
			rowTexts[row].Value.transform.Find("5 GiaiThuong").GetComponent<UILabel>().text = string.Empty;
		}

		// Once all rows are blank, int.MinValue is stored in the shared event data.
		Fsm.EventData.IntData = int.MinValue;

		Finish();
	}
}

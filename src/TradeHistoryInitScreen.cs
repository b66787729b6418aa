/*
 * Fills the trade history infinite list with 5000 TradeItem entries, passed to the list populator
 * in one call.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Json;

using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class TradeHistoryInitScreen : ActionBase
{
	public UIPanel TradePanel;
	public InfiniteListPopulator InfiniteList;
	public GameObject DailyPrefab;

	public override void OnEnter()
	{
		ArrayList items = new ArrayList();

		// Only Id and Description depend on the index; for i = 7 the Id is "#7" and the
		// description ends in 7, while time and amounts match for all.
		for (int i = 0; i < 5000; ++i)
		{
			TradeItem tradeItem = new TradeItem()
			{
				Id = "#" + i,
				Time = "20:00 26/03/2016",
				StarArise = "50.000.00",
				Balance = "50.000.000",
				Description = "Hoàn tiền TÀI XỈU phiên #12345678" + i,
			};

			items.Add(tradeItem);
		}

		InfiniteList.Init(items);

		Finish();
	}
}

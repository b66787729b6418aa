/*
 * Builds the player's round history from a service path that ends with the user's token. It
 * creates one display row per returned round, hands the rows to an infinite list in the service's
 * order, and sends successEvent to successTarget.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class TXWSPlayHistory : TXWSBase
{
    [RequiredField]
    public InfiniteListPlayHistory infiniteList;
    [RequiredField]
    public FsmEventTarget successTarget;
    [RequiredField]
    public FsmEvent successEvent;

    public override void OnEnter()
    {
        service = "TaiXiuUserHistory/" + gameState.userInfo.token;
        base.OnEnter();
    }

    protected override void ProcessIOError(string error)
    {
    }

    protected override void ProcessErrorResult(int code, string message)
    {
    }

    protected override void ProcessSuccessResult(IDictionary result)
    {
        IList list = result["list"] as IList;

        ArrayList listItem = new ArrayList();
        foreach (object entry in list)
        {
            IDictionary item = entry as IDictionary;

            // Each die is parsed as integer text, and parsing throws on anything else.
            int dice1 = Int32.Parse(item["dice1"].ToString());
            int dice2 = Int32.Parse(item["dice2"].ToString());
            int dice3 = Int32.Parse(item["dice3"].ToString());

            int total = dice1 + dice2 + dice3;

            PlayHistoryItem litem = new PlayHistoryItem()
            {
                Id = "#" + item["taiXiuId"],
                Time = GameState.GetTime(item["start"].ToString()).ToString(),
                Bet = (Boolean.Parse(item["tai"].ToString()) ? "TÀI" : "XỈU"),
                StarBet = GameState.FormatLong(Int32.Parse(item["bet"].ToString())),
                Refund = GameState.FormatLong(Int32.Parse(item["refund"].ToString())),
                Result = total + " (" + dice1.ToString() + "-" + dice2.ToString() + "-" + dice3.ToString() + ")",
                Win = GameState.FormatLong(Int32.Parse(item["win"].ToString())),
                TotalDice = total
            };

            listItem.Add(litem);
        }

        infiniteList.Init(listItem);

        Fsm.Event(successTarget, successEvent);
    }
}

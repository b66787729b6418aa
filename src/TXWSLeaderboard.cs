/*
 * Turns the "TaiXiuDailyLeaderboard" response into two-column rows for an infinite list and then
 * sends successEvent to successTarget. Consecutive entries share a row, and each entry is numbered
 * by its position in the returned list, so the service's order sets the ranks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class TXWSLeaderboard : TXWSBase
{
    [RequiredField]
    public InfiniteTXListLeaderboard infiniteList;
    [RequiredField]
    public FsmEventTarget successTarget;
    [RequiredField]
    public FsmEvent successEvent;

    public override void OnEnter()
    {
        service = "TaiXiuDailyLeaderboard";
        base.OnEnter();
    }

    /// <summary>
    /// Left empty, so this action adds no handling of its own for IO or service errors.
    /// </summary>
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
        // The loop steps by two. For example, five entries give the rows (1, 2), (3, 4) and (5,
        // blank).
        for (int i = 0; i < list.Count; i += 2)
        {
            if (i < list.Count - 1)
            {
                IDictionary item1 = list[i] as IDictionary;
                IDictionary item2 = list[i + 1] as IDictionary;

                TXLeaderboardItem litem = new TXLeaderboardItem()
                {
                    Id = (i + 1).ToString(),
                    Name = item1["displayName"].ToString(),
                    Bet = GameState.FormatLong(Int32.Parse(item1["totalBet"].ToString())),
                    Id2 = (i + 2).ToString(),
                    Name2 = item2["displayName"].ToString(),
                    Bet2 = GameState.FormatLong(Int32.Parse(item2["totalBet"].ToString()))
                };

                listItem.Add(litem);
            }
            else
            {
                // With an odd count the last entry fills the left column, and the right column's
                // Id, Name and Bet are empty strings.
                IDictionary item1 = list[i] as IDictionary;

                TXLeaderboardItem litem = new TXLeaderboardItem()
                {
                    Id = (i + 1).ToString(),
                    Name = item1["displayName"].ToString(),
                    Bet = GameState.FormatLong(Int32.Parse(item1["totalBet"].ToString())),
                    Id2 = string.Empty,
                    Name2 = string.Empty,
                    Bet2 = string.Empty
                };

                listItem.Add(litem);
            }
        }

        // An empty list gives zero rows to Init.
        infiniteList.Init(listItem);

        Fsm.Event(successTarget, successEvent);
    }
}

/*
 * Fetches the player's result for the finished round from a service path that ends with the user's
 * token. It stores the returned chip balance and win in shared state and reports them to DeltaDNA
 * analytics with the session id and the chosen side, then sends successEvent to successTarget.
 * Failures are reported to analytics under the RESULT action; IO errors use code 999.
 */
using UnityEngine;
using System;
using System.Collections;
using HutongGames.PlayMaker;

public class TXWSGameResult : TXWSBase
{
    [RequiredField]
    public FsmGameObject errorFsm;
    [RequiredField]
    public FsmEventTarget successTarget;
    [RequiredField]
    public FsmEvent successEvent;

    [RequiredField]
    public UILabelIncrement lbChip;
    [RequiredField]
    public UILabel lbLog;

    public override void OnEnter()
    {
        service = "TaiXiuUserResult/" + gameState.userInfo.token;
        base.OnEnter();
    }

    protected override void ProcessIOError(string error)
    {
        DeltaDNAManager.TXErrorEncountered(999, error, DeltaDNAManager.TXErrorAction.RESULT);
    }

    protected override void ProcessErrorResult(int code, string message)
    {
        DeltaDNAManager.TXErrorEncountered(code, message, DeltaDNAManager.TXErrorAction.RESULT);
    }

    protected override void ProcessSuccessResult(IDictionary result)
    {
        // The balance is parsed as a 64-bit value, while the win is parsed as 32-bit.
        gameState.userInfo.chips = Int64.Parse(result["chips"].ToString());
        int win = Int32.Parse(result["win"].ToString());
        TXActionBase.taixiuResult.winChip = win;

        // Option 1 is reported as TAI, and any other value as XIU.
        string option = (TXActionBase.taixiuBet.option == 1) ? "TAI" : "XIU";
        DeltaDNAManager.TXPlayerReceiveResult(TXActionBase.taiXiuInfo.taixiuId, TXActionBase.taixiuResult.winChip, gameState.userInfo.accountName, (int)gameState.userInfo.chips, option);

        Fsm.Event(successTarget, successEvent);
    }
}

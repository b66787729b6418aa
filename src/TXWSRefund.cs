/*
 * Applies the player's refund after the balancing stage. It stores the new chip balance, animates
 * the chip label and logs the refund when it is non-zero, and subtracts the refund from the
 * player's recorded bet. It then shows the reduced bet on the label for the chosen side and sends
 * successEvent. Failures are reported to DeltaDNA analytics under the REFUND action; IO errors use
 * code 999.
 */
using UnityEngine;
using System;
using HutongGames.PlayMaker;

public class TXWSRefund : TXWSBase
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
    [RequiredField]
    public UILabel lbPlayerBetTai;
    [RequiredField]
    public UILabel lbPlayerBetXiu;

    public override void OnEnter()
    {
        service = "TaiXiuUserRefund/" + gameState.userInfo.token;
        base.OnEnter();
    }

    protected override void ProcessIOError(string error)
    {
        DeltaDNAManager.TXErrorEncountered(999, error, DeltaDNAManager.TXErrorAction.REFUND);
    }

    protected override void ProcessErrorResult(int code, string message)
    {
        DeltaDNAManager.TXErrorEncountered(code, message, DeltaDNAManager.TXErrorAction.REFUND);
    }

    protected override void ProcessSuccessResult(System.Collections.IDictionary result)
    {
        gameState.userInfo.chips = Int64.Parse(result["chips"].ToString());
        int refund = Int32.Parse(result["refund"].ToString());
        // A zero refund skips the tween and the log line.
        if (refund != 0)
        {
            lbChip.TweenValue(gameState.userInfo.chips);
            lbLog.text = "Hoàn trả " + GameState.FormatLong(refund) + " Sao";

            TXActionBase.taixiuLog.AddLog(lbLog.text);
        }

        // Example: a bet of 500 with a refund of 200 leaves 300, which is the amount shown on the
        // side label.
        TXActionBase.taixiuBet.chip -= refund;

        // Option 1 updates the TAI label and option 0 the XIU label. Any other value updates
        // neither.
        if (TXActionBase.taixiuBet.option == 1)
        {
            lbPlayerBetTai.text = GameState.FormatLong(TXActionBase.taixiuBet.chip);
        }
        else if (TXActionBase.taixiuBet.option == 0)
        {
            lbPlayerBetXiu.text = GameState.FormatLong(TXActionBase.taixiuBet.chip);
        }

        Fsm.Event(successTarget, successEvent);
    }
}

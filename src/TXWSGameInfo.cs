/*
 * Keeps the shared round state in TXActionBase in step with the "TaiXiuGameInfo" service and moves
 * the round display through its stages BET, BAL, PAY and FIN. ProcessSuccessResult first stores
 * the session id, the remaining time, the dice and the bettor counts. It then switches on the
 * server's stage string. The stage last recorded in TXActionBase.taiXiuInfo.stage decides whether
 * that stage's one-time entry work runs: sounds, resets, PlayMaker broadcasts, and title and log
 * text. Later responses in the same stage only refresh the pool totals. A negative remaining value
 * shows the maintenance object and fires failEvent; otherwise the action ends by sending
 * successEvent to successTarget.
 */
using UnityEngine;
using System;
using System.Collections;
using HutongGames.PlayMaker;

/// <summary>
/// Most public fields are scene objects that the stages show, hide or animate. spriteTime is tinted
/// with betColor in BET, balColor in BAL, and payColor in both PAY and FIN.
/// </summary>
public class TXWSGameInfo : TXWSBase
{
    [RequiredField]
    public FsmEventTarget successTarget;
    [RequiredField]
    public FsmEvent successEvent;
    [RequiredField]
    public FsmEvent failEvent;
    [RequiredField]
    public GameObject objMaintain;

    public UILabel lbTime;
    public UILabel lbTitle;
    public UILabel lbSession;
    public UILabel lbLog;

    public UILabel userBetTai;
    public UILabel userBetXiu;

    public UILabel betTai;
    public UILabel betXiu;

    public Animator animResult;

    public Animator animTaiGlow;
    public Animator animXiuGlow;

    public UISprite spriteBgResult;
    public UILabel lbResult;

    public UISpriteFillIncrement spriteTAI;
    public UISpriteFillIncrement spriteXIU;

    public Transform transBalTAIL;
    public Transform transBalTAIR;
    public Transform transBalXIUL;
    public Transform transBalXIUR;
    public Animator animBal;

    public Animator animCan;
    public Animator animDice;
    public GameObject animCanDown;
    public Material matDice1;
    public Material matDice2;
    public Material matDice3;
    public Texture2D[] textureDices;

    public UISprite spriteTime;
    public Color betColor;
    public Color balColor;
    public Color payColor;
    public Color finColor;

    /// <summary>
    /// Sprite names for the result background. The first is used for a TAI result (total 11 or
    /// more), the second for XIU.
    /// </summary>
    private string _spriteTaiResult = "show_point_blue";
    private string _spriteXiuResult = "show_point_yelllow";

    private AudioSource _audioSource;
    public AudioClip tictocClip;
    public AudioClip shakeClip;
    public AudioClip newgameClip;
    public AudioClip timeOutClip;
    public AudioClip timeOutBetClip;

    public override void OnEnter()
    {
        service = "TaiXiuGameInfo";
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
        // Int32.Parse throws if the session id or remaining value is not integer text.
        TXActionBase.taiXiuInfo.taixiuId = Int32.Parse(result["taiXiuId"].ToString());
        TXActionBase.taiXiuInfo.remaining = Int32.Parse(result["remaining"].ToString());

        // The time label is refreshed on every response, even when the stage does not change.
        lbTime.text = TXActionBase.taiXiuInfo.remaining.ToString();

        // When "detail" is absent, the bet labels are cleared and the stages below wait for a
        // response that includes it.
        IDictionary detail = result["detail"] as IDictionary;
        if (detail != null)
        {
            TXActionBase.taixiuResult.dice1 = Int32.Parse(detail["dice1"].ToString());
            TXActionBase.taixiuResult.dice2 = Int32.Parse(detail["dice2"].ToString());
            TXActionBase.taixiuResult.dice3 = Int32.Parse(detail["dice3"].ToString());

            // Example: dice 4, 5 and 3 give a totalDice of 12, which the PAY and FIN stages treat
            // as TAI because it is 11 or more.
            TXActionBase.taixiuResult.totalDice = TXActionBase.taixiuResult.dice1 + TXActionBase.taixiuResult.dice2 +
                                              TXActionBase.taixiuResult.dice3;

            TXActionBase.taixiuResult.userBetTai = Int32.Parse(detail["taiUsers"].ToString());
            TXActionBase.taixiuResult.userBetXiu = Int32.Parse(detail["xiuUsers"].ToString());

            userBetTai.text = GameState.FormatLong(TXActionBase.taixiuResult.userBetTai);
            userBetXiu.text = GameState.FormatLong(TXActionBase.taixiuResult.userBetXiu);
        }
        else
        {
            userBetTai.text = "0";
            userBetXiu.text = "0";
            betTai.text = string.Empty;
            betXiu.text = string.Empty;
        }

        // This check runs after the labels are updated. It returns before any stage handling, so
        // the recorded stage is left as it was.
        if (TXActionBase.taiXiuInfo.remaining < 0)
        {
            objMaintain.SetActive(true);
            Fsm.Event(failEvent);
            Finish();
            return;
        }

        // With no detail the switch receives null and matches no case. It does the same for any
        // stage string other than the four handled below.
        switch (detail == null ? null : result["stage"].ToString())
        {
            case ("BET"):

                // Entry work runs only when the recorded stage was not already BET. Repeated BET
                // responses skip straight to the pool bars.
                if (TXActionBase.taiXiuInfo.stage != "BET")
                {
                    // The new-game sound plays only when 59 or more remain. This is when the
                    // client enters BET near the start of the round.
                    if (TXActionBase.taiXiuInfo.remaining >= 59)
                    {
                        _audioSource = NGUITools.PlaySound(newgameClip);
                    }

                    PlayMakerFSM.BroadcastEvent("TX / Get Dot Result History");


                    animDice.gameObject.SetActive(false);
                    animCan.gameObject.SetActive(false);
                    PlayMakerFSM.BroadcastEvent("TX / Reset CanDown");
                    animCanDown.SetActive(false);

                    animResult.gameObject.SetActive(false);
                    animTaiGlow.gameObject.SetActive(false);
                    animXiuGlow.gameObject.SetActive(false);

                    transBalXIUL.gameObject.SetActive(false);
                    transBalXIUR.gameObject.SetActive(false);
                    transBalTAIL.gameObject.SetActive(false);
                    transBalTAIR.gameObject.SetActive(false);

                    // Restores unit scale so the balance markers start from a known size the next
                    // time BAL shows them.
                    transBalTAIL.localScale = Vector3.one;
                    transBalTAIR.localScale = Vector3.one;
                    transBalXIUL.localScale = Vector3.one;
                    transBalXIUR.localScale = Vector3.one;

                    PlayMakerFSM.BroadcastEvent("TX / Bet Init");
                    PlayMakerFSM.BroadcastEvent("TX / Enable");

                    spriteTime.color = betColor;

                    lbTitle.text = "ĐẶT CƯỢC";
                    lbSession.text = "#" + TXActionBase.taiXiuInfo.taixiuId;
                    lbLog.text = "==== BẮT ĐẦU PHIÊN #" + TXActionBase.taiXiuInfo.taixiuId + " ====";
                    TXActionBase.taixiuLog.AddLog(lbLog.text);
                }

                // In BET the totals are the gross pools, since no refunds are subtracted yet.
                TXActionBase.taixiuResult.totalBetTai = Int32.Parse(detail["tai"].ToString());
                TXActionBase.taixiuResult.totalBetXiu = Int32.Parse(detail["xiu"].ToString());

                // Two empty pools would give 0/0 in the ratio below, so both bars are set to half
                // instead.
                if (TXActionBase.taixiuResult.totalBetTai == 0 && TXActionBase.taixiuResult.totalBetXiu == 0)
                {
                    spriteTAI.SetValue(0.5f);
                    spriteXIU.SetValue(0.5f);
                }
                else
                {
                    // Each bar tweens to its side's share of the combined pool. For example, 300
                    // on TAI and 100 on XIU give 0.75 and 0.25.
                    spriteTAI.TweenValue(((float) TXActionBase.taixiuResult.totalBetTai)/
                                         ((float) (TXActionBase.taixiuResult.totalBetTai +
                                                   TXActionBase.taixiuResult.totalBetXiu)));
                    spriteXIU.TweenValue(((float) TXActionBase.taixiuResult.totalBetXiu)/
                                         ((float) (TXActionBase.taixiuResult.totalBetTai +
                                                   TXActionBase.taixiuResult.totalBetXiu)));
                }

                TXActionBase.taiXiuInfo.stage = "BET";
                break;
            case ("BAL"):
                // From BAL onward the totals are net of refunds. For example, tai 300 with
                // taiRefund 200 stores 100.
                TXActionBase.taixiuResult.totalBetTai = Int32.Parse(detail["tai"].ToString()) - Int32.Parse(detail["taiRefund"].ToString());
                TXActionBase.taixiuResult.totalBetXiu = Int32.Parse(detail["xiu"].ToString()) - Int32.Parse(detail["xiuRefund"].ToString());

                if (TXActionBase.taiXiuInfo.stage != "BAL")
                {
                    // Sounds play only when 4 or more remain. timeOutBetClip is chosen when the
                    // player has chips on this round and timeOutClip otherwise, and the tick-tock
                    // clip plays after either.
                    if (TXActionBase.taiXiuInfo.remaining >= 4)
                    {
                        if (TXActionBase.taixiuBet.chip > 0)
                        {
                            _audioSource = NGUITools.PlaySound(timeOutBetClip);
                        }
                        else
                        {
                            _audioSource = NGUITools.PlaySound(timeOutClip);
                        }
                        _audioSource = NGUITools.PlaySound(tictocClip);
                    }

                    PlayMakerFSM.BroadcastEvent("TX / WSRefund");

                    animResult.gameObject.SetActive(false);

                    animDice.gameObject.SetActive(false);
                    animCan.gameObject.SetActive(false);
                    animTaiGlow.gameObject.SetActive(false);
                    animXiuGlow.gameObject.SetActive(false);

                    // Weights use the gross pools before refunds, so they show which side was
                    // heavier; for example 300 and 100 give 0.75 and 0.25. Two zero pools give
                    // half each, as in BET, and then the XIU markers are shown.
                    float taiW = Int32.Parse(detail["tai"].ToString())/
                              (float) (Int32.Parse(detail["tai"].ToString()) + Int32.Parse(detail["xiu"].ToString()));
                    float xiuW = Int32.Parse(detail["xiu"].ToString())/
                              (float) (Int32.Parse(detail["tai"].ToString()) + Int32.Parse(detail["xiu"].ToString()));
                    if (float.IsNaN(taiW))
                    {
                        taiW = xiuW = 0.5f;
                    }

                    // Equal non-zero pools, such as 200 and 200, also take the else branch and
                    // show the XIU markers.
                    if (taiW > xiuW)
                    {
                        transBalXIUL.gameObject.SetActive(false);
                        transBalXIUR.gameObject.SetActive(false);
                        transBalTAIL.gameObject.SetActive(true);
                        transBalTAIR.gameObject.SetActive(true);
                    }
                    else
                    {
                        transBalXIUL.gameObject.SetActive(true);
                        transBalXIUR.gameObject.SetActive(true);
                        transBalTAIL.gameObject.SetActive(false);
                        transBalTAIR.gameObject.SetActive(false);
                    }

                    // Both bars are set to the smaller weight. With 300 and 100, each becomes
                    // 0.25.
                    spriteTAI.SetValue(Mathf.Min(taiW, xiuW));
                    spriteXIU.SetValue(Mathf.Min(taiW, xiuW));

                    animBal.Play("TXBalance");

                    PlayMakerFSM.BroadcastEvent("TX / Disable");

                    spriteTime.color = balColor;

                    lbTitle.text = "CÂN KÈO";
                    lbSession.text = "#" + TXActionBase.taiXiuInfo.taixiuId;
                    lbLog.text = "CÂN KÈO VÀ HOÀN TIỀN";
                    TXActionBase.taixiuLog.AddLog(lbLog.text);
                }

                TXActionBase.taiXiuInfo.stage = "BAL";
                break;
            case ("PAY"):
                TXActionBase.taixiuResult.totalBetTai = Int32.Parse(detail["tai"].ToString()) - Int32.Parse(detail["taiRefund"].ToString());
                TXActionBase.taixiuResult.totalBetXiu = Int32.Parse(detail["xiu"].ToString()) - Int32.Parse(detail["xiuRefund"].ToString());

                spriteTime.color = payColor;

                lbTitle.text = "KẾT QUẢ";
                lbSession.text = "#" + TXActionBase.taiXiuInfo.taixiuId;

                // PAY entry work runs only once 14 or fewer remain. An earlier PAY response
                // updates the title and colour but records no stage, so the next PAY response
                // tries again.
                if (TXActionBase.taiXiuInfo.stage != "PAY" && TXActionBase.taiXiuInfo.remaining <= 14)
                {
                    transBalXIUL.gameObject.SetActive(false);
                    transBalXIUR.gameObject.SetActive(false);
                    transBalTAIL.gameObject.SetActive(false);
                    transBalTAIR.gameObject.SetActive(false);

                    PlayMakerFSM.BroadcastEvent("TX / Disable");

                    PlayMakerFSM.BroadcastEvent("TX / WSResult");

                    // Dice faces are taken from textureDices by value. Dice 1 and 3 use index
                    // value minus 1. Die 2 uses index 5 for a value of 1 and value minus 2
                    // otherwise. A value outside the array throws.
                    matDice1.mainTexture = textureDices[TXActionBase.taixiuResult.dice1 - 1];
                    if (TXActionBase.taixiuResult.dice2 == 1)
                    {
                        matDice2.mainTexture = textureDices[5];
                    }
                    else
                    {
                        matDice2.mainTexture = textureDices[TXActionBase.taixiuResult.dice2 - 2];
                    }
                    matDice3.mainTexture = textureDices[TXActionBase.taixiuResult.dice3 - 1];

                    // Inside this block remaining is at most 14, so the shake sound plays only
                    // when it is exactly 14.
                    if (TXActionBase.taiXiuInfo.remaining >= 14)
                    {
                        _audioSource = NGUITools.PlaySound(shakeClip);
                    }

                    PlayMakerFSM.BroadcastEvent("TX / Anim Can");

                    lbResult.text = TXActionBase.taixiuResult.totalDice.ToString();

                    // The win animations are broadcast when isNaN is false or the player's bet
                    // count is zero. Otherwise only the dice textures and the result background
                    // are set.
                    if (!TXActionBase.isNan || TXActionBase.taixiuBet.times == 0)
                    {
                        // The TAI threshold is 11. A total of 11 picks the TAI sprite and
                        // animation, and 10 picks XIU.
                        if (TXActionBase.taixiuResult.totalDice >= 11)
                        {
                            spriteBgResult.spriteName = _spriteTaiResult;
                            PlayMakerFSM.BroadcastEvent("TX / Anim Tai Win");
                        }
                        else
                        {
                            spriteBgResult.spriteName = _spriteXiuResult;
                            PlayMakerFSM.BroadcastEvent("TX / Anim Xiu Win");
                        }
                    }
                    else
                    {
                        matDice1.mainTexture = textureDices[TXActionBase.taixiuResult.dice1 - 1];
                        if (TXActionBase.taixiuResult.dice2 == 1)
                        {
                            matDice2.mainTexture = textureDices[5];
                        }
                        else
                        {
                            matDice2.mainTexture = textureDices[TXActionBase.taixiuResult.dice2 - 2];
                        }
                        matDice3.mainTexture = textureDices[TXActionBase.taixiuResult.dice3 - 1];
                        if (TXActionBase.taixiuResult.totalDice >= 11)
                        {
                            spriteBgResult.spriteName = _spriteTaiResult;
                        }
                        else
                        {
                            spriteBgResult.spriteName = _spriteXiuResult;
                        }
                    }

                    TXActionBase.taiXiuInfo.stage = "PAY";
                }

                break;
            case ("FIN"):
                TXActionBase.taixiuResult.totalBetTai = Int32.Parse(detail["tai"].ToString()) - Int32.Parse(detail["taiRefund"].ToString());
                TXActionBase.taixiuResult.totalBetXiu = Int32.Parse(detail["xiu"].ToString()) - Int32.Parse(detail["xiuRefund"].ToString());

                if (TXActionBase.taiXiuInfo.stage != "FIN")
                {
                    // The open event is sent only while the covered-can object is still active.
                    if (animCanDown.activeSelf)
                    {
                        PlayMakerFSM.BroadcastEvent("TX / Open Can");
                    }

                    transBalXIUL.gameObject.SetActive(false);
                    transBalXIUR.gameObject.SetActive(false);
                    transBalTAIL.gameObject.SetActive(false);
                    transBalTAIR.gameObject.SetActive(false);

                    PlayMakerFSM.BroadcastEvent("TX / Disable");

                    spriteTime.color = payColor;

                    lbTitle.text = "PHIÊN TIẾP THEO";
                    lbSession.text = "#" + TXActionBase.taiXiuInfo.taixiuId;

                    // When the result animation is not active, for example when the client entered
                    // the round after PAY, the dice and result are set directly and DiceFinish is
                    // played.
                    if (!animResult.gameObject.activeSelf)
                    {
                        matDice1.mainTexture = textureDices[TXActionBase.taixiuResult.dice1 - 1];
                        if (TXActionBase.taixiuResult.dice2 == 1)
                        {
                            matDice2.mainTexture = textureDices[5];
                        }
                        else
                        {
                            matDice2.mainTexture = textureDices[TXActionBase.taixiuResult.dice2 - 2];
                        }
                        matDice3.mainTexture = textureDices[TXActionBase.taixiuResult.dice3 - 1];

                        animDice.gameObject.SetActive(true);
                        animDice.Play("DiceFinish");

                        lbResult.text = TXActionBase.taixiuResult.totalDice.ToString();
                        if (TXActionBase.taixiuResult.totalDice >= 11)
                        {
                            spriteBgResult.spriteName = _spriteTaiResult;
                            PlayMakerFSM.BroadcastEvent("TX / Anim Tai Win Finish");
                        }
                        else
                        {
                            spriteBgResult.spriteName = _spriteXiuResult;
                            PlayMakerFSM.BroadcastEvent("TX / Anim Xiu Win Finish");
                        }
                    }

                }

                // FIN is recorded on every FIN response, whether or not the entry work ran.
                TXActionBase.taiXiuInfo.stage = "FIN";
                break;
        }

        // The bet labels show the totals that the stage has just updated.
        if (detail != null)
        {
            // These labels show gross pools in BET and net pools in the later stages.
            betTai.text = GameState.FormatLong(TXActionBase.taixiuResult.totalBetTai);
            betXiu.text = GameState.FormatLong(TXActionBase.taixiuResult.totalBetXiu);
        }

        // This is sent on every path except maintenance, including responses with no detail.
        Fsm.Event(successTarget, successEvent);
    }
}

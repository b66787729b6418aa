/*
 * Performs one slot spin and updates gameState.spinResult and the player's balances. When roomId
 * is not 0, OnEnter posts the bet to a server service chosen by wsType, and the Process overrides
 * below handle a successful result, an error code or a transport error. When roomId is 0, SpinFree
 * computes the spin locally; chips, free spins and the room-0 jackpot are then updated and saved
 * to PlayerPrefs before successEvent is sent. OnUpdate counts elapsed time and, after timeOut
 * seconds, logs the player out. ProcessSuccessResult fills slots, payLines and labels, then calls
 * GetResultIndexPayLine, which needs them set.
 */
using HutongGames.PlayMaker;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WSSpin : WSBase
{

  [RequiredField]
  public FsmGameObject errorFsm;

  [RequiredField]
  public FsmEvent successEvent;

  [RequiredField]
  public FsmFloat timeOut;

    /// <summary>
    /// Seconds since OnEnter, summed from Time.deltaTime and compared with timeOut in OnUpdate.
    /// </summary>
    private float timer;

    public override void OnEnter()
  {
        timer = 0.0f;
        gameState.isSpinning = true;
        // Assigning a float replaces the configured FsmFloat, so the timeout is 15 seconds
        // whatever the state set.
        timeOut = 15.0f;

    if (gameState.roomId != 0)
    {
            // payHilines gets one empty label per line, 15 for room 11 and 20 otherwise, because
            // ProcessSuccessResult writes it at index line - 1.
            if (gameState.roomId == 11)
            {
                gameState.spinResult.payHilines = new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
                                                                      string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
                                                                      string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
            }
            else
            {
                gameState.spinResult.payHilines = new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
                                                                      string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
                                                                      string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
                                                                      string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
            }
      WWWForm form = new WWWForm();
      form.AddField("token", gameState.userInfo.token);
      form.AddField("betLines", gameState.betLinesText);

      // The THAPNHI service receives only token and betLines; the others also get slotsId, cpId,
      // deviceId and imei.
      if (wsType != WSType.THAPNHI)
      {
        form.AddField("slotsId", gameState.roomId);
        form.AddField("cpId", gameState.cpId);
        form.AddField("deviceId", gameState.deviceUid);
        form.AddField("imei", gameState.imei);
      }

      // Each service name is appended to the base address for its wsType; VQS, TQ and TDK share
      // SpinMobileCp2 under different base addresses.
      switch (wsType)
      {
        case WSType.VQS:
          service = "SpinMobileCp2";
          web = new WWW(wsVQS + service, form);
          break;
        case WSType.THAPNHI:
          service = "SpinMJ";
          web = new WWW(wsTNS + service, form);
          break;
        case WSType.TQ:
          service = "SpinMobileCp2";
          web = new WWW(wsTQS + service, form);
          break;
        case WSType.TDK:
          service = "SpinMobileCp2";
          web = new WWW(wsTDK + service, form);
          break;
      }
    }
    else
    {
      // Local spins leave payHilines null.
      gameState.spinResult.payHilines = null;

      // Local play uses roomInfo[0] for both the bet and the jackpot pool.
      int bet = gameState.roomInfo[0].bet;
      if (wsType == WSType.VQS)
      {
        SpinFree.GetInstance().Spin(bet, gameState.betLines, gameState);
      }
      else if (wsType == WSType.TQ)
      {
        SpinFree.GetInstance().SpinTQS(bet, gameState.betLines, gameState);
      }
      else if (wsType == WSType.THAPNHI)
      {
        SpinFree.GetInstance().Spin12(bet, gameState.betLines, gameState);
      }
      else if (wsType == WSType.TDK)
      {
        SpinFree.GetInstance().SpinTDK(bet, gameState.betLines, gameState);
      }

      // jackpot
      if (gameState.spinResult.isWinJackpot == true)
      {
        // A jackpot win adds the room-0 pool to the winnings and resets the pool to 50000000.
        gameState.spinResult.winChips += gameState.roomInfo[0].jackpot;
        gameState.roomInfo[0].jackpot = 50000000;
      }

      // A pending free spin is used instead of charging the stake. Example: a bet of 1000 on 20
      // lines with no free spins costs 20000 chips.
      if (gameState.userInfo.freeSpins > 0)
      {
        gameState.userInfo.freeSpins--;
        ActionBase.freeSpinDone++;
      }
      else
      {
        gameState.userInfo.chips -= bet * gameState.betLines.Count;
      }

            // Winnings and awarded free spins are added only after the cost or the free-spin use,
            // so a spin that awards free spins does not consume one of them.
            gameState.userInfo.chips += gameState.spinResult.winChips;
      gameState.userInfo.freeSpins += gameState.spinResult.freeSpins;
      // The pool grows by 1% of the stake on lines that did not pay, using integer division.
      // Example: 20 lines, 3 paying, bet 1000 gives (20 - 3) * 1000 / 100 = 170.
      gameState.roomInfo[0].jackpot += (gameState.betLines.Count - (gameState.spinResult.payLines == null ? 0 : gameState.spinResult.payLines.Count)) * bet / 100;

            // Chips are stored as text, so a balance above int.MaxValue survives.
            PlayerPrefs.SetString("free/chips", gameState.userInfo.chips.ToString());
      PlayerPrefs.SetString("free/bet", gameState.betLinesText);
      PlayerPrefs.SetInt("free/freeSpins", gameState.userInfo.freeSpins);
      PlayerPrefs.SetInt("free/jackpot", gameState.roomInfo[0].jackpot);
      // free/spins counts local spins, read back and incremented on each one.
      PlayerPrefs.SetInt("free/spins", PlayerPrefs.GetInt("free/spins") + 1);

      // Once freeSpinDone is positive, each spin's winnings are summed into freeSpinEarned.
      if (ActionBase.freeSpinDone > 0)
      {
        ActionBase.freeSpinEarned += gameState.spinResult.winChips;
      }

      gameState.lastWinChip = gameState.spinResult.winChips;

      DeltaDNAManager.PlayerSpin(gameState);

      Fsm.Event(successEvent);
      Finish();
    }
  }

  /// <summary>
  /// Converts each pay line into a prize index stored in spinResult.pays at position line - 1;
  /// lines without a win keep -1.
  /// </summary>
  public void GetResultIndexPayLine()
  {
    if (wsType == WSType.THAPNHI)
    {
      // pays holds 15 entries for THAPNHI and 20 otherwise, each -1 until a pay line sets it.
      gameState.spinResult.pays = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
    }
    else
    {
      gameState.spinResult.pays = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
    }
    // Flattens the 5-column, 3-row grid row by row, so cell i * 5 + j holds slots[j][i]. Example:
    // cell 7 is row 1, column 2, that is slots[2][1].
    ArrayList cells = new ArrayList();
    for (int i = 0; i < 3; i++)
      for (int j = 0; j < 5; j++)
        cells.Add(((ArrayList)gameState.spinResult.slots[j])[i]);
    if (gameState.spinResult.payLines != null)
    {
      foreach (PayLine line in gameState.spinResult.payLines)
      {
        int indexSlot = -1;
        if (gameState.roomId == 11)
        {
          // The symbol on the line's first matched cell selects indexSlot. Room 11 accepts symbols
          // 1 to 12 and other rooms accept 1 to 7; any other symbol leaves -1.
          switch (cells[(int.Parse(line.matched[0].ToString()))].ToString())
          {
            case "1":
              indexSlot = 1;
              break;
            case "2":
              indexSlot = 2;
              break;
            case "3":
              indexSlot = 3;
              break;
            case "4":
              indexSlot = 4;
              break;
            case "5":
              indexSlot = 5;
              break;
            case "6":
              indexSlot = 6;
              break;
            case "7":
              indexSlot = 7;
              break;
            case "8":
              indexSlot = 8;
              break;
            case "9":
              indexSlot = 9;
              break;
            case "10":
              indexSlot = 10;
              break;
            case "11":
              indexSlot = 11;
              break;
            case "12":
              indexSlot = 12;
              break;
          }
        }
        else
        {
          switch (cells[(int.Parse(line.matched[0].ToString()))].ToString())
          {
            case "1":
              indexSlot = 1;
              break;
            case "2":
              indexSlot = 2;
              break;
            case "3":
              indexSlot = 3;
              break;
            case "4":
              indexSlot = 4;
              break;
            case "5":
              indexSlot = 5;
              break;
            case "6":
              indexSlot = 6;
              break;
            case "7":
              indexSlot = 7;
              break;
          }
        }

        // The prize index comes from the table for the current wsType, keyed by the symbol and the
        // number of matched cells.
        switch (wsType)
        {
          case WSType.VQS:
            gameState.spinResult.pays[line.line - 1] = PRIZE_MAP.GetPrizeIndex(indexSlot, line.matched.Count);
            break;
          case WSType.TQ:
            gameState.spinResult.pays[line.line - 1] = PRIZE_MAP.GetPrizeIndexTQS(indexSlot, line.matched.Count);
            break;
          case WSType.TDK:
            gameState.spinResult.pays[line.line - 1] = PRIZE_MAP.GetPrizeIndexTDK(indexSlot, line.matched.Count);
            break;
          case WSType.THAPNHI:
            gameState.spinResult.pays[line.line - 1] = PRIZE_MAP.GetPrizeIndexTNS(indexSlot, line.matched.Count);
            break;
        }
      }
    }
  }

    /// <summary>
    /// base.OnUpdate runs first each frame. If the action is still running after timeOut seconds of
    /// frame time, the login and auto-login are cleared and a notification is shown.
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();
        timer += Time.deltaTime;
        if (timer >= timeOut.Value)
        {
            gameState.isLoggedIn = false;
            PlayerPrefs.SetInt("settings/autoLogin", 0);
            MessageBox.ShowNotification("Internet có vấn đề. Xin vui lòng đăng nhập và thử lại.", errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
            Finish();
        }
    }

    protected override void ProcessErrorResult(int code, string message)
  {
    // Code -1 also ends the login and disables auto-login; every code is reported to
    // DeltaDNAManager and shown to the player.
    if (code == -1)
    {
      gameState.isLoggedIn = false;
      PlayerPrefs.SetInt("settings/autoLogin", 0);
    }
    DeltaDNAManager.Error(gameState.roomId, code, message, DeltaDNAManager.ErrorAction.SPIN);
    MessageBox.ShowNotification(message, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
  }

  protected override void ProcessIOError(string error)
  {
    // A transport error always logs the player out and disables auto-login before the report and
    // message.
    gameState.isLoggedIn = false;
    PlayerPrefs.SetInt("settings/autoLogin", 0);
    DeltaDNAManager.Error(gameState.roomId, error, DeltaDNAManager.ErrorAction.SPIN);
    MessageBox.ShowNotification(error, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
  }

  /// <summary>
  /// Reads result["result"] for the spin itself and the top level for jackpots and balances, fills
  /// spinResult, then adjusts free spins and balances.
  /// </summary>
  protected override void ProcessSuccessResult(IDictionary result)
  {
    IDictionary data = (IDictionary)result["result"];
        gameState.spinResult.freeSpins = int.Parse(data["freeSpins"].ToString());

        // THAPNHI replies carry a list of jackpot flags. The first true flag sets idJackpot to its
        // position and ends the scan; an empty list leaves isWinJackpot unchanged.
        if (wsType == WSType.THAPNHI)
        {
          ArrayList winFlags = (ArrayList)data["isWinJackpots"];
          for (int i = 0; i < winFlags.Count; i++)
          {
            bool value = (bool)winFlags[i];
            if (value == true)
            {
              gameState.spinResult.isWinJackpot = true;
              gameState.spinResult.idJackpot = i;
              break;
            }
            else
            {
              gameState.spinResult.isWinJackpot = false;
            }
          }

          //jackpots
          ArrayList jackpots = (ArrayList)result["jackpots"];
          for (var i = 0; i < jackpots.Count; i++)
          {
            IDictionary jackpotEntry = (IDictionary)jackpots[i];
            // Jackpot ids 301, 302 and 303 update roomInfo at roomId, roomId + 1 and roomId + 2;
            // other ids are ignored.
            switch (int.Parse(jackpotEntry["id"].ToString()))
            {
              case 301:
                gameState.roomInfo[gameState.roomId].jackpot = int.Parse(jackpotEntry["value"].ToString());
                break;
              case 302:
                gameState.roomInfo[gameState.roomId + 1].jackpot = int.Parse(jackpotEntry["value"].ToString());
                break;
              case 303:
                gameState.roomInfo[gameState.roomId + 2].jackpot = int.Parse(jackpotEntry["value"].ToString());
                break;
            }
          }
        }
        else
        {
          // Other services send a single jackpot value, for the current room.
          gameState.roomInfo[gameState.roomId].jackpot = int.Parse(result["jackpot"].ToString());
          gameState.spinResult.isWinJackpot = bool.Parse(data["isWinJackpot"].ToString());

        }
        gameState.spinResult.winChips = int.Parse(data["winChips"].ToString());
        gameState.lastWinChip = int.Parse(data["winChips"].ToString());
        gameState.doubledownId = long.Parse(data["doubledownId"].ToString());
        gameState.spinResult.slots = (ArrayList)data["slots"];
        ArrayList payLines = (ArrayList)data["payLines"];
    // When payLines is absent, payLines is set to null and the labels stay empty as OnEnter set
    // them.
    if (payLines != null)
    {
      gameState.spinResult.payLines = new List<PayLine>();
      for (int i = 0; i < payLines.Count; i++)
      {
        IDictionary line = (IDictionary)payLines[i];
        gameState.spinResult.payLines.Add(new PayLine(int.Parse(line["line"].ToString()), (ArrayList)line["matched"]));

        // pre defined string messages
        int indexLine = int.Parse(line["line"].ToString()) - 1;
        // The line type selects the label. Types 1, 2 and 3 are fixed texts, with type 2's text
        // depending on wsType; type 0 shows the line's winChips formatted by GameState.FormatLong,
        // and other types keep the empty label.
        switch (int.Parse(line["type"].ToString()))
        {
          case 1:
            gameState.spinResult.payHilines[indexLine] = "Hũ sao";
            break;
          case 2:
            if (wsType == WSType.VQS)
            {
              gameState.spinResult.payHilines[indexLine] = "Đào Vàng";
            }
            else if (wsType == WSType.TQ)
            {
              gameState.spinResult.payHilines[indexLine] = "Trảm Tướng";
            }
            else if (wsType == WSType.TDK)
            {
              gameState.spinResult.payHilines[indexLine] = "Hái Đào";
            }
            else if (wsType == WSType.THAPNHI)
            {
              gameState.spinResult.payHilines[indexLine] = "Pháo hoa";
            }
            break;
          case 3:
            gameState.spinResult.payHilines[indexLine] = "Quay miễn phí";
            break;
          case 0:
            // chips here
            gameState.spinResult.payHilines[indexLine] = GameState.FormatLong(long.Parse(line["winChips"].ToString()));
            break;
        }
      }
    }
    else
    {
      gameState.spinResult.payLines = null;
    }
    // Runs here because it reads the slots and payLines set above.
    GetResultIndexPayLine();

    // data now refers to the bonusGame entry; null means the spin started no bonus game.
    data = (IDictionary)data["bonusGame"];
    if (data != null)
    {
      gameState.spinResult.bonusGameInfo = new BonusGameInfo(data["gameId"].ToString(), int.Parse(data["times"].ToString()), (ArrayList)data["data"]);
    }
    else
    {
      gameState.spinResult.bonusGameInfo = null;
    }

    // One pending free spin is used before the reply's new free spins are added on the lines
    // below.
    if (gameState.userInfo.freeSpins > 0)
    {
      gameState.userInfo.freeSpins--;
      ActionBase.freeSpinDone++;
    }

    // Chips and coins are taken from the server's totals rather than computed locally.
    gameState.userInfo.chips = long.Parse(result["chips"].ToString());
    gameState.userInfo.coins = long.Parse(result["coins"].ToString());
    gameState.userInfo.freeSpins += gameState.spinResult.freeSpins;

    // A balance below 50 chips is reported as out of money.
    if (gameState.userInfo.chips < 50)
    {
      DeltaDNAManager.OutOfMoney();
    }

        if (ActionBase.freeSpinDone > 0)
        {
            ActionBase.freeSpinEarned += gameState.spinResult.winChips;
        }

        // collect metrics
        DeltaDNAManager.PlayerSpin(gameState);
    Fsm.Event(successEvent);
  }
}

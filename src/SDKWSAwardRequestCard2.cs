/*
 * Sends a scratch-card award request that also carries a one-time code typed by the user, through
 * the SDKWSBase web-service flow. OnEnter checks the code first, then the provider from the
 * entering event's string data, then the amount from its integer data. A missing code fails by
 * returning directly, and the other checks fail by throwing into the catch; both routes send
 * failEvent and finish. The result handlers match SDKWSAwardRequestCard.
 */
using System;
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSAwardRequestCard2 : SDKWSBase
{
    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject otpInput;

    [RequiredField]
    [CheckForComponent(typeof(UILabel))]
    public FsmGameObject errorLabel;

    [RequiredField]
    public FsmEvent successEvent;

    [RequiredField]
    public FsmEvent failEvent;

    // The provider of this request: the shared event data may hold another by the time the answer comes.
    private string provider;

    #region ACTION LOGIC
    public override void OnEnter()
    {
        try
        {
            // The typed code is trimmed first, so surrounding spaces are neither sent nor counted
            // as input.
            string otp = otpInput.Value.GetComponent<UIInput>().value.Trim();
            if (otp.Equals(string.Empty))
            {
                errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa nhập mã xác thực";
                errorLabel.Value.SetActive(true);
                // This path checks failEvent for null and returns instead of throwing, so provider
                // keeps the value from an earlier entry.
                if (failEvent != null)
                    Fsm.Event(failEvent);
                Finish();
                return;
            }

            // Trimming makes a provider of spaces count as unchosen. Null string data throws and
            // ends in failEvent.
            provider = Fsm.EventData.StringData.Trim();
            if (provider == string.Empty)
            {
                errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa chọn loại thẻ cào";
                errorLabel.Value.SetActive(true);
                throw new UnityException();
            }

            int amount = Fsm.EventData.IntData;
            // A face value of zero counts as none chosen.
            if (amount == 0)
            {
                errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa chọn mệnh giá thẻ";
                errorLabel.Value.SetActive(true);
                throw new UnityException();
            }

            errorLabel.Value.SetActive(false);

            // The code goes last in the path, unescaped, after the amount. For example, provider
            // "x", amount 50000 and code 123456 end the path with "/x/50000/123456".
            service = "RequestCardAward2/" + gameState.serviceId + "/" + gameState.userInfo.token
                      + "/" + provider + "/" + amount + "/" + otp;
            // The base runs only when the code, provider and amount all passed.
            base.OnEnter();
        }
        catch
        {
            // Any exception in the try, including one from the base call, ends in failEvent with
            // the action finished.
            Fsm.Event(failEvent);
            Finish();
        }
    }

    /// <summary>
    /// Transport errors and server error results are shown in a notification and send failEvent. An
    /// empty result only sends failEvent.
    /// </summary>
    protected override void ProcessIOError(string error)
    {
        SDKMessageBox.ShowNotification(error);
        Fsm.Event(failEvent);
    }

    protected override void ProcessErrorResult(int code, string message)
    {
        SDKMessageBox.ShowNotification(message);
        Fsm.Event(failEvent);
    }

    protected override void ProcessEmptyResult()
    {
        Fsm.Event(failEvent);
    }

    protected override void ProcessSuccessResult(System.Collections.IDictionary result)
    {
        // The success event is sent before the result fields are parsed.
        Fsm.Event(successEvent);

        string message = "Yêu cầu #{0} đổi thưởng thẻ cào:\r\nLoại thẻ: {1}, mệnh giá: {2} VNĐ\r\nSao đổi thưởng: {3} SAO\r\n\r\nChúng tôi sẽ duyệt và trả lời yêu cầu đổi thưởng của bạn trong thời gian sớm nhất!";
        // The result must hold requestId, provider, money and deposit, and the money and deposit
        // values must be numeric.
        message = string.Format(message, result["requestId"].ToString(), result["provider"].ToString(),
            GameState.FormatLong(System.Int64.Parse(result["money"].ToString())),
            GameState.FormatLong(System.Int64.Parse(result["deposit"].ToString())));
		// Remaining chips are the cached chip count minus the deposit, and userInfo.chips is left
		// unchanged.
		long chipsLeft = gameState.userInfo.chips -System.Int64.Parse (result ["deposit"].ToString ());
		// The charge type is chosen from the trimmed provider stored in OnEnter. Other providers
		// report no sale.
		switch (provider) {
		case "vinaphone":
			DeltaDNAManager.PlayerSell (DeltaDNAManager.ChargeType.VINA,Int32.Parse (result["deposit"].ToString()),Int32.Parse (result ["money"].ToString()),chipsLeft);
			break;
		case "mobifone":
			DeltaDNAManager.PlayerSell (DeltaDNAManager.ChargeType.MOBI,Int32.Parse (result["deposit"].ToString()),Int32.Parse (result ["money"].ToString()),chipsLeft);
			break;
		case "viettel":
			DeltaDNAManager.PlayerSell (DeltaDNAManager.ChargeType.VT,Int32.Parse (result["deposit"].ToString()),Int32.Parse (result ["money"].ToString()),chipsLeft);
			break;
		case "vcoin":
			DeltaDNAManager.PlayerSell (DeltaDNAManager.ChargeType.VCOIN,Int32.Parse (result["deposit"].ToString()),Int32.Parse (result ["money"].ToString()),chipsLeft);
			break;
		case "gate":
			DeltaDNAManager.PlayerSell (DeltaDNAManager.ChargeType.GATE,Int32.Parse (result["deposit"].ToString()),Int32.Parse (result ["money"].ToString()),chipsLeft);
			break;
		case "bit":
			DeltaDNAManager.PlayerSell (DeltaDNAManager.ChargeType.BIT,Int32.Parse (result["deposit"].ToString()),Int32.Parse (result ["money"].ToString()),chipsLeft);
			break;
		}
        // The summary goes to a notification tied to this FSM, as in the other award requests.
        SDKMessageBox.ShowNotification(message, this.Owner.GetComponent<PlayMakerFSM>().Fsm);
    }
    #endregion
}

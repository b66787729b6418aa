/*
 * Validates a bank-transfer award request and sends it through the SDKWSBase web-service flow.
 * OnEnter reads the amount from the entering event's integer data and the text of six inputs. The
 * first missing value writes its message into the error label and throws, and the catch sends
 * failEvent and finishes. With every value present, OnEnter builds the service path and hands over
 * to the base class, whose outcome comes back through the four Process overrides.
 */
using System;
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSAwardRequestBank : SDKWSBase
{
    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject phoneNumberInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject bankNameInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject accountNumberInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject accountNameInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject bankBranchInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject bankProvinceInput;

    [RequiredField]
    [CheckForComponent(typeof(UILabel))]
    public FsmGameObject errorLabel;

    [RequiredField]
    public FsmEvent successEvent;

    [RequiredField]
    public FsmEvent failEvent;

    #region ACTION LOGIC
    public override void OnEnter()
    {
        try
        {
            // An amount of zero counts as no award level chosen.
            int money = Fsm.EventData.IntData;
            if (money == 0)
            {
                errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa chọn mức đổi thưởng";
                errorLabel.Value.SetActive(true);
                throw new UnityException();
            }

            // The inputs are checked in screen order and checking stops at the first empty one, so
            // only one message shows at a time. Values are not trimmed, so text made only of
            // spaces passes.
            string phone = CheckAndGetInput(phoneNumberInput, "Bạn chưa nhập số điện thoại liên lạc");
            string bankName = CheckAndGetInput(bankNameInput, "Bạn chưa nhập tên ngân hàng");
            string accountNumber = CheckAndGetInput(accountNumberInput, "Bạn chưa nhập số tài khoản nhận thưởng");
            string accountName = CheckAndGetInput(accountNameInput, "Bạn chưa nhập tên chủ tài khoản nhận thưởng");
            string bankBranch = CheckAndGetInput(bankBranchInput, "Bạn chưa nhập tên chi nhánh mở tài khoản");
            string bankProvince = CheckAndGetInput(bankProvinceInput, "Bạn chưa nhập tỉnh thành của chi nhánh");
            errorLabel.Value.SetActive(false);

            // Each user-typed value is percent-escaped so that slashes or spaces cannot split the
            // path. For example, a branch "Ha Noi/1" becomes "Ha%20Noi%2F1". The service id, token
            // and amount are added unchanged.
            service = "RequestBankAward/" + gameState.serviceId + "/" + gameState.userInfo.token + "/" + money
                      + "/" + Uri.EscapeDataString(phone) + "/" + Uri.EscapeDataString(bankName) + "/" + Uri.EscapeDataString(accountNumber) + "/"
                      + Uri.EscapeDataString(accountName) + "/" + Uri.EscapeDataString(bankBranch) + "/" + Uri.EscapeDataString(bankProvince);
            // The base is reached only when every check passed, so the web-service flow starts
            // only for a complete form.
            base.OnEnter();
        }
        catch
        {
            // Any exception in the try, including one raised by the base call, ends in failEvent
            // with the action finished.
            Fsm.Event(failEvent);
            Finish();
        }

    }

    /// <summary>
    /// Throwing instead of returning a flag lets the single catch in OnEnter handle every missing
    /// field the same way.
    /// </summary>
    protected string CheckAndGetInput(FsmGameObject input, string message)
    {
        string data = input.Value.GetComponent<UIInput>().value;
        if (data.Equals(string.Empty))
        {
            errorLabel.Value.GetComponent<UILabel>().text = message;
            errorLabel.Value.SetActive(true);
            throw new UnityException();
        }
        return data;
    }

    /// <summary>
    /// Transport errors and server error results both show their text in a notification and send
    /// failEvent. An empty result fails without a message.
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
        // The success event is sent first, and the result fields are parsed after it.
        Fsm.Event(successEvent);

        string message = "Yêu cầu #{0} đổi thưởng qua ngân hàng:\r\nMức đổi thưởng: {1} VNĐ\r\nSao đổi thưởng: {2} SAO\r\n\r\nChúng tôi sẽ duyệt và trả lời yêu cầu đổi thưởng của bạn trong thời gian sớm nhất!";
        // The result must hold requestId, money and deposit. Money and deposit are parsed as
        // 64-bit values and passed through GameState.FormatLong for display.
        message = string.Format(message, result["requestId"].ToString(), GameState.FormatLong(System.Int64.Parse(result["money"].ToString())),
            GameState.FormatLong(System.Int64.Parse(result["deposit"].ToString())));
        // Remaining chips are the cached chip count minus the deposit. For example, 500000 chips
        // and a deposit of 120000 leave 380000. userInfo.chips itself is not changed here.
        long chipsLeft = gameState.userInfo.chips - System.Int64.Parse(result["deposit"].ToString());
        // PlayerSell takes deposit and money as 32-bit values, so both must fit in Int32 or Parse
        // throws.
        DeltaDNAManager.PlayerSell(DeltaDNAManager.ChargeType.BANK, Int32.Parse(result["deposit"].ToString()), Int32.Parse(result["money"].ToString()), chipsLeft);
        // Passing this FSM as the callback ties the notification to this state machine.
        SDKMessageBox.ShowNotification(message, this.Owner.GetComponent<PlayMakerFSM>().Fsm);
    }
    #endregion
}

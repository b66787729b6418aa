/*
 * Builds an SMS body from the same smsCSyntax JSON templates and arguments that
 * SDKChargingSMSSyntax uses, choosing the template by the simOperator value. The fixed short
 * number and the body are passed to MessagingKit.ShowSMSComposer. The action does not call Finish.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using NativeToolbox;

public class SDKChargingShowSMS : ActionBase
{
    [RequiredField]
    public FsmInt valueCharge;

    [RequiredField]
    public FsmString simOperator;

    #region ACTION LOGIC
    public override void OnEnter()
    {
        base.OnEnter();

        string smsNumber = "9029"; 

        // The templates are decoded again on each entry, so a preference changed since the syntax
        // screen was shown takes effect here.
        System.Collections.IDictionary syntax = Procurios.Public.JSON.JsonDecode(PlayerPrefs.GetString("smsCSyntax")) as System.Collections.IDictionary;
        int chargeValue = valueCharge.Value;

        // Only the three listed operator values lead to a call; any other value shows nothing. Two
        // templates get the amount divided by 1000, so 10000 is sent as 10, and the third gets it
        // whole.
        switch (simOperator.Value)
        {
            case "mobifone":
                MessagingKit.ShowSMSComposer(smsNumber, string.Format(syntax["mobifone"].ToString(), chargeValue / 1000, gameState.userInfo.accountName.ToLower()));
                break;
            case "vinaphone":
                MessagingKit.ShowSMSComposer(smsNumber, string.Format(syntax["vinaphone"].ToString(), chargeValue / 1000, gameState.userInfo.accountName.ToLower()));
                break;
            case "viettel":
                MessagingKit.ShowSMSComposer(smsNumber, string.Format(syntax["viettel"].ToString(), chargeValue, gameState.userInfo.accountName.ToLower()));
                break;
        }
    }
    #endregion
}

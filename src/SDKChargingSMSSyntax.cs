/*
 * Shows the SMS syntax screen and fills one label per operator. Each label formats a template from
 * the smsCSyntax preference, a JSON object keyed by operator, with the charge amount and the
 * lower-cased account name.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

public class SDKChargingSMSSyntax : ActionBase
{
    [RequiredField]
    public FsmInt ChargeValue;

    [RequiredField]
    public FsmGameObject syntaxScreen;

    [RequiredField]
    public UILabel lbVinaphone;

    [RequiredField]
    public UILabel lbMobifone;

    [RequiredField]
    public UILabel lbViettel;
    #region ACTION LOGIC
    public override void OnEnter()
    {
        base.OnEnter();
        syntaxScreen.Value.SetActive(true);

        // The preference must decode to an object holding all three operator keys, or the lookups
        // below fail.
        System.Collections.IDictionary syntax = Procurios.Public.JSON.JsonDecode(PlayerPrefs.GetString("smsCSyntax")) as System.Collections.IDictionary;
        int chargeValue = ChargeValue.Value;

        // Format argument 0 is the amount and argument 1 is the name. Two templates receive the
        // amount in thousands by integer division, so 20000 gives 20 and 15500 gives 15. The third
        // receives the full amount.
        lbVinaphone.text = string.Format(syntax["vinaphone"].ToString(), chargeValue / 1000, gameState.userInfo.accountName.ToLower());
        lbMobifone.text = string.Format(syntax["mobifone"].ToString(), chargeValue / 1000, gameState.userInfo.accountName.ToLower());
        lbViettel.text = string.Format(syntax["viettel"].ToString(), chargeValue, gameState.userInfo.accountName.ToLower());
    }
    #endregion
}

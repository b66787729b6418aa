/*
 * Hides the SMS syntax screen and writes one line per fixed SMS price into the charging labels,
 * pairing each price with the matching entry of the comma-separated smsCRates preference.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKChargingSMSInit : FsmStateAction
{
    [RequiredField]
    public FsmGameObject syntaxScreen;

    [RequiredField]
    [CheckForComponent(typeof(UILabel))]
    public FsmGameObject[] chargingLabels;

    #region ACTION LOGIC
    public override void OnEnter()
    {
        base.OnEnter();
        syntaxScreen.Value.SetActive(false);

        string[] arrRates = { "100.000", "50.000", "30.000", "20.000", "15.000", "10.000", "5.000", "2.000" };
        string[] rates = PlayerPrefs.GetString("smsCRates").Split(',');
        for (int i = 0; i < arrRates.Length; ++i)
        {
            // A price with no matching entry falls back to 1.000. For example, with smsCRates
            // "50.000,25.000" the third label reads "30.000 = 1.000". An empty entry that is
            // present is used as it is.
            if (rates.Length <= i)
                chargingLabels[i].Value.GetComponent<UILabel>().text = arrRates[i]+" = 1.000";
            else
                chargingLabels[i].Value.GetComponent<UILabel>().text = arrRates[i] + " = " + rates[i];
        }
    }
    #endregion
}

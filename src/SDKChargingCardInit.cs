/*
 * On entering, hides the charging and rate screens and fills the rate labels from the
 * comma-separated string stored under the cardCRates preference. The action does not call Finish,
 * so the state stays on it.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKChargingCardInit : FsmStateAction
{
    [RequiredField]
    public FsmGameObject chargingScreen;

    [RequiredField]
    public FsmGameObject rateScreen;
    public FsmGameObject[] rateLabels;

    #region ACTION LOGIC
    public override void OnEnter()
    {
        base.OnEnter();
        chargingScreen.Value.SetActive(false);
        rateScreen.Value.SetActive(false);

        // Entry i goes to label i, and an empty entry hides its label. For example "a,,c" shows
        // labels 0 and 2 and hides label 1. An unset key gives one empty entry, which hides label
        // 0.
        string[] rates = PlayerPrefs.GetString("cardCRates").Split(',');
        for (int i = 0; i < rates.Length; ++i)
        {
            if (rates[i].Equals(string.Empty))
            {
                if (rateLabels[i].Value != null)
                    rateLabels[i].Value.SetActive(false);
            }
            else
            {
                if (rateLabels[i].Value != null)
                {
                    rateLabels[i].Value.SetActive(true);
                    rateLabels[i].Value.GetComponent<UILabel>().text = rates[i];
                }
            }
        }
    }
    #endregion
}

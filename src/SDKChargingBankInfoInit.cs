/*
 * Fills a bank-details panel from the string carried by the event that entered the state. A
 * matching key picks a logo sprite and two entries of the shared text list gameState.eachLine, one
 * for the bank label and one for the info label. In the info entry each literal backslash-n
 * becomes a real line break, so one stored line can hold multi-line text. The action finishes as
 * soon as it enters.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKChargingBankInfoInit : ActionBase
{
    [RequiredField]
    public UISprite spriteLogo;

    [RequiredField]
    public UILabel lbBank;

    [RequiredField]
    public UILabel lbInfo;

    #region ACTION LOGIC
    public override void OnEnter()
    {
        base.OnEnter();
        // The key arrives as the string data of the event that triggered this state, so the
        // sending event has to set it.
        string evt = Fsm.EventData.StringData;
        // Keys match exactly and case-sensitively. An unknown or null key sets nothing, so the
        // sprite and labels keep their previous content, but the logo is still resized and the
        // action still finishes.
        switch (evt)
        {
            case "vietcombank":
                spriteLogo.spriteName = "vietcombank";
                lbBank.text = gameState.eachLine[90];
                // Each bank uses two consecutive entries of eachLine, the name first and the info
                // text second.
                lbInfo.text = gameState.eachLine[91].Replace("\\n", "\n");
                break;
            case "vietinbank":
                spriteLogo.spriteName = "vietinbank";
                lbBank.text = gameState.eachLine[93];
                lbInfo.text = gameState.eachLine[94].Replace("\\n", "\n");
                break;
            case "agribank":
                spriteLogo.spriteName = "agribank";
                lbBank.text = gameState.eachLine[96];
                lbInfo.text = gameState.eachLine[97].Replace("\\n", "\n");
                break;
            case "techcombank":
                spriteLogo.spriteName = "techcombank";
                lbBank.text = gameState.eachLine[99];
                lbInfo.text = gameState.eachLine[100].Replace("\\n", "\n");
                break;
            case "bidv":
                // Here the sprite name differs in case from the event key, so the two are not
                // interchangeable for this entry.
                spriteLogo.spriteName = "BIDV";
                lbBank.text = gameState.eachLine[102];
                lbInfo.text = gameState.eachLine[103].Replace("\\n", "\n");
                break;
            case "dongabank":
                spriteLogo.spriteName = "dongabank";
                lbBank.text = gameState.eachLine[105];
                lbInfo.text = gameState.eachLine[106].Replace("\\n", "\n");
                break;
            case "sacombank":
                spriteLogo.spriteName = "sacombank";
                lbBank.text = gameState.eachLine[125];
                lbInfo.text = gameState.eachLine[126].Replace("\\n", "\n");
                break;
            case "mbbank":
                spriteLogo.spriteName = "mbbank";
                lbBank.text = gameState.eachLine[128];
                lbInfo.text = gameState.eachLine[129].Replace("\\n", "\n");
                break;
            case "scb":
                spriteLogo.spriteName = "scb";
                lbBank.text = gameState.eachLine[131];
                lbInfo.text = gameState.eachLine[132].Replace("\\n", "\n");
                break;
        }
        // Resizes the sprite to the native size of its current image, since the logos are not all
        // the same size.
        spriteLogo.MakePixelPerfect();
        Finish();
    }
    #endregion
}

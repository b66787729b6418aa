using System.Collections;
using UnityEngine;

/// <summary>
/// Run at start: stores the server's settings under the PlayerPrefs keys that the screens read.
/// </summary>
public class SDKWSGetSettings : SDKWSBase
{
	public static readonly string[] keys = { "allalioResources", "startUpAds", "lobbyEvents", "payTableUrl",
		"awardBRates", "awardCRates", "cardCRates", "smsCRates", "smsCSyntax" };

	public override void OnEnter()
	{
		service = "GetSettings/" + gameState.serviceId;
		base.OnEnter();
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		foreach (string key in keys)
		{
			PlayerPrefs.SetString(key, result[key].ToString());
		}
		gameState.enableIAP = bool.Parse(result["enableIAP"].ToString());
	}
}

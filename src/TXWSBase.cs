using UnityEngine;

/// <summary>
/// Base of the Tai Xiu services' actions: SDKWSBase asking the Tai Xiu service instead.
/// </summary>
public class TXWSBase : SDKWSBase
{
	public const string wsTX = "http://game.example:8998/TaiXiuService/TaiXiuService.svc/";

	public override void OnEnter()
	{
		web = new WWW(wsTX + service + "?" + Random.value);
	}
}

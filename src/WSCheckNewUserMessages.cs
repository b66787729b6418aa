using System.Collections;

/// <summary>
/// Asks the server how many new messages the user has; the settings screen shows the count.
/// </summary>
public class WSCheckNewUserMessages : SDKWSBase
{
	public static int newMessages = 0;

	public override void OnEnter()
	{
		service = "CountNewUserMessages/" + gameState.serviceId + "/" + gameState.userInfo.token;
		base.OnEnter();
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		newMessages = int.Parse(result["count"].ToString());
	}
}

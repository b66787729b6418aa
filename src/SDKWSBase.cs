/*
 * Base for the web-service actions: a subclass sets service (and may create web itself), then
 * OnUpdate polls web each frame and, once it is done, calls one Process handler before Finish. A
 * transport error is checked first, then an empty body, then the JSON status code decides between
 * error and success.
 */
using System.Collections;
using Procurios.Public;
using UnityEngine;

public class SDKWSBase : ActionBase
{
	public const string ws = "http://game.example:8998/GameService/GameService.svc/";

	protected string service;

	protected WWW web;

	public static void Logout(string serviceId, string sessionId)
	{
		PlayerPrefs.SetString("password", string.Empty);
		new WWW(ws + "Logout/" + serviceId + "/" + sessionId);
	}

	public override void Awake()
	{
		base.Awake();
		web = null;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		// Sends a GET to service with a random query value appended, so repeated calls get
		// distinct URLs; service must be set before this runs.
		web = new WWW(ws + service + "?" + Random.value);
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (web != null && web.isDone)
		{
			if (web.error != null)
			{
				ProcessIOError(web.error);
			}
			else if (web.text.Equals(string.Empty))
			{
				ProcessEmptyResult();
			}
			else
			{
				object response = JSON.JsonDecode(web.text);
				if (response is IDictionary result)
				{
					IDictionary status = (IDictionary)result["status"];
					int code = int.Parse(status["code"].ToString());
					// Example: {"status":{"code":-1,"message":"m"}} goes to ProcessErrorResult(-1,
					// "m"); a code of 0 or above counts as success.
					if (code < 0)
					{
						ProcessErrorResult(code, status["message"].ToString());
					}
					else
					{
						ProcessSuccessResult(result);
					}
				}
				else
				{
					// A JSON array or scalar reply skips the status check and reaches the object
					// overload.
					ProcessSuccessResult(response);
				}
			}
			Finish();
		}
	}

	protected virtual void ProcessIOError(string error)
	{
		Debug.LogError(error);
	}

	protected virtual void ProcessErrorResult(int code, string message)
	{
		Debug.LogError(message);
	}

	protected virtual void ProcessEmptyResult()
	{
	}

	protected virtual void ProcessSuccessResult(IDictionary result)
	{
	}

	protected virtual void ProcessSuccessResult(object result)
	{
	}
}

/*
 * Reads service settings from a comma-separated config in streaming assets into gameState, records
 * device ids, and instantiates the screens listed in screenNames under the owner. The room id
 * decides which entry of screenNames is left out: the last for all rooms, the second to last for
 * one room. Each screen is parented to the owner with zero position and unit scale.
 */
using UnityEngine;
using System.IO;
using HutongGames.PlayMaker;

public class MainInit : ActionBase
{
	[RequiredField]
	public FsmString[] screenNames;

	public override void OnEnter()
	{
		base.OnEnter();

		// Treat returned config
		string config;
		string filePath = Path.Combine(Application.streamingAssetsPath, "config");
		// A path with a URL scheme cannot be read with File, so WWW fetches it; the empty loop
		// busy-waits on the main thread until the download ends.
		if (filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			while (!www.isDone) { }
			config = www.text;
		}
		else
		{
			config = File.ReadAllText(filePath);
		}

		// Needs at least four fields, in this order: service id, service key, cp id, Facebook id.
		// Fewer throw IndexOutOfRangeException.
		string[] content = config.Split(new char[] {','});
		gameState.serviceId = content[0];
		gameState.serviceKey = content[1];
		gameState.cpId = content[2];
		gameState.facebookId = content[3];

		// The JNI bridge is there only on Android; elsewhere the engine gives the device id.
		gameState.deviceUid = Application.platform == RuntimePlatform.Android ? GetDeviceId() : SystemInfo.deviceUniqueIdentifier;
		gameState.imei = Application.platform == RuntimePlatform.Android ? GetIMEI() : string.Empty;

		// create screen
		Transform screenRoot = Owner.transform;
		// Room id -1 means all rooms and builds every screen but the last; with four names,
		// indices 0, 1 and 2.
		if (gameState.roomId == -1)	// --> ALL
		{
			for (int i = 0; i < screenNames.Length - 1; ++i)
			{
				var screenName = screenNames[i].Value;

				var go = Object.Instantiate(Resources.Load(screenName)) as GameObject;
				var screen = go.transform;
				screen.parent = screenRoot;
				screen.localPosition = Vector3.zero;
				screen.localScale = new Vector3(1, 1, 1);
			}
		}
		else
		{
			// For a single room, the second to last name is skipped; with four names, indices 0, 1
			// and 3 are built.
			for (int i = 0; i < screenNames.Length; ++i)
			{
				if (i == screenNames.Length - 2)
					continue;

				var screenName = screenNames[i].Value;

				var go = Object.Instantiate(Resources.Load(screenName)) as GameObject;
				var screen = go.transform;
				screen.parent = screenRoot;
				screen.localPosition = Vector3.zero;
				screen.localScale = new Vector3(1, 1, 1);
			}
		}

		Finish();
	}

	/// <summary>
	/// Reads the Android secure-settings id through JNI, via the current activity's content
	/// resolver.
	/// </summary>
	protected string GetDeviceId()
	{
		// Setup
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currActivity.Call<AndroidJavaObject>("getContentResolver"); 
		
		// call function
		AndroidJavaClass secure = new AndroidJavaClass ("android.provider.Settings$Secure"); 
		return secure.CallStatic<string>("getString", contentResolver, "android_id");
	}

	/// <summary>
	/// Asks the current activity's phone system service for its device id through JNI.
	/// </summary>
	protected string GetIMEI()
	{
		// Setup
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject telephonyManager = currActivity.Call<AndroidJavaObject> ("getSystemService", "phone");
		
		// call function
		return telephonyManager.Call<string> ("getDeviceId");
	}
}

// Stand-in for the native toolbox plug-in's SMS composer: records and logs the message it would open.
using UnityEngine;

namespace NativeToolbox
{
	public static class MessagingKit
	{
		public static string lastNumber, lastBody;

		public static void ShowSMSComposer(string number, string body)
		{
			lastNumber = number;
			lastBody = body;
			Debug.Log("SMS to " + number + ": " + body);
		}
	}
}

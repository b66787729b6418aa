/*
 * Forwards URL opening and the app-installed check to native functions linked into the player
 * binary through DllImport("__Internal").
 */
using System.Runtime.InteropServices;

public class AppLaunch
{
	[DllImport("__Internal")]
	private static extern void _openUrl(string url);
	[DllImport("__Internal")]
	private static extern bool _checkAppInstalled(string url);

	public static void OpenUrl(string url)
	{
		_openUrl(url);
	}

	public static bool CheckAppInstalled(string url)
	{
		return _checkAppInstalled(url);
	}
}

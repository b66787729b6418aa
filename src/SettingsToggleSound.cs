/*
 * Flips the stored sound setting between 1 and 0, then applies it to the icon and global listener
 * volume before saving it.
 */
using UnityEngine;

using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class SettingsToggleSound : FsmStateAction
{
	[RequiredField]
	public FsmGameObject soundIcon;

	public override void OnEnter()
	{
		base.OnEnter();

		// With nothing saved the value defaults to 1, so the first toggle gives 0 and mutes.
		int v = 1 - PlayerPrefs.GetInt("settings/sound", 1);

		// Apply visual indicator
		soundIcon.Value.GetComponent<UISprite>().spriteName = v == 1 ? "sound-on" : "sound-off";

		// Apply sound settings
		AudioListener.volume = v;

		// Save value to PlayerPrefs
		PlayerPrefs.SetInt("settings/sound", v);

		Finish();
	}
}

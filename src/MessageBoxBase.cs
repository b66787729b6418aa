/*
 * Static message-box state shared by the show, callback and helper actions, plus the button layout
 * codes.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public abstract class MessageBoxBase : FsmStateAction
{
	public const int BUTTON_ACCEPT			= 1;
	public const int BUTTON_ACCEPT_DECLINE	= 2;
	
	protected static string messageTitle;
	protected static string messageContent;
	protected static int buttons;
	protected static Fsm callbackFsm;
}

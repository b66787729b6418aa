/*
 * Static helpers that set the shared message-box fields inherited from MessageBoxBase and then
 * broadcast the show event. Because the fields are static, each call overwrites what an earlier
 * call set.
 */
using UnityEngine;

public class SDKMessageBox : MessageBoxBase
{
    public static void ShowNotification(string message)
    {
        // With no callback FSM given, callbackFsm is set to null.
        ShowNotification(message, null);
    }

    public static void ShowNotification(string message, HutongGames.PlayMaker.Fsm callback)
    {
        messageContent = message;
        buttons = BUTTON_ACCEPT; //OK button only
        callbackFsm = callback;
        // The fields are set before the broadcast so that handlers of the event see this call's
        // message, buttons and callback.
        PlayMakerFSM.BroadcastEvent("SDK-MESSAGEBOX / Show");
    }

    public static void ShowConfirmation(string message, HutongGames.PlayMaker.Fsm callback)
    {
        messageContent = message;
        buttons = BUTTON_ACCEPT_DECLINE; //OK + Cancel buttons
        callbackFsm = callback;
        PlayMakerFSM.BroadcastEvent("SDK-MESSAGEBOX / Show");
    }
}

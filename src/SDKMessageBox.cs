using UnityEngine;

public class SDKMessageBox : MessageBoxBase
{
    public static void ShowNotification(string message)
    {
        ShowNotification(message, null);
    }

    public static void ShowNotification(string message, HutongGames.PlayMaker.Fsm callback)
    {
        messageContent = message;
        buttons = 1; //OK button only
        callbackFsm = callback;
        PlayMakerFSM.BroadcastEvent("SDK-MESSAGEBOX / Show");
    }

    public static void ShowConfirmation(string message, HutongGames.PlayMaker.Fsm callback)
    {
        messageContent = message;
        buttons = 2; //OK + Cancel buttons
        callbackFsm = callback;
        PlayMakerFSM.BroadcastEvent("SDK-MESSAGEBOX / Show");
    }
}

/*
 * Static helpers store a title, message, button layout and optional callback FSM in the shared
 * MessageBoxBase fields, then broadcast the show event. MessageboxShowMessage reads those fields
 * to fill the box. MessageboxCallbackFsm later sends accept or decline to the stored FSM.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class MessageBox : MessageBoxBase
{
    public static void ShowNotification(string message)
    {
        ShowNotification("THÔNG BÁO", message, null);
    }

    public static void ShowNotification(string message, Fsm callback)
    {
        ShowNotification("THÔNG BÁO", message, callback);
    }

    public static void ShowNotification(string title, string message)
    {
        ShowNotification(title, message, null);
    }

    /// <summary>
    /// Every call overwrites the shared fields, so a second call before the box is shown replaces
    /// the first message and callback.
    /// </summary>
    public static void ShowNotification(string title, string message, Fsm callback)
    {
        // Set static variables for show message
        messageTitle = title;
        messageContent = message;
        buttons = BUTTON_ACCEPT;
        callbackFsm = callback;

        // Raise event show message
        PlayMakerFSM.BroadcastEvent("MESSAGEBOX / Show");
    }

    public static void ShowConfirmation(string message, Fsm callback)
    {
        ShowConfirmation("XÁC NHẬN", message, callback);
    }

    /// <summary>
    /// Same as ShowNotification but with the two-button layout, so the callback can receive either
    /// accept or decline.
    /// </summary>
    public static void ShowConfirmation(string title, string message, Fsm callback)
    {
        // Set static variables for show message
        messageTitle = title;
        messageContent = message;
        buttons = BUTTON_ACCEPT_DECLINE;
        callbackFsm = callback;

        // Raise event show message
        PlayMakerFSM.BroadcastEvent("MESSAGEBOX / Show");
    }
}

/*
 * Downloads the text list kept in gameState.eachLine from the address stored under the
 * allalioResources preference and splits it into lines. OnUpdate polls the download every frame
 * and copies its progress. On an error it stores the message, finishes and sends isError. A list
 * that is already loaded makes the action finish on entry.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKLoadConfig : ActionBase
{
    [UIHint(UIHint.Variable)]
    public FsmTexture storeTexture;

    public FsmString errorString;

    [UIHint(UIHint.Variable)]
    public FsmFloat progress;

    public FsmEvent isDone;

    public FsmEvent isError;

    private WWW wwwObject;

    public override void Reset()
    {
        errorString = null;
        progress = null;
        isDone = null;
    }

    public override void OnEnter()
    {
        if (gameState.eachLine != null)
            Finish();

        wwwObject = new WWW(PlayerPrefs.GetString("allalioResources"));
    }

    public override void OnUpdate()
    {
        if (wwwObject == null)
        {
            Debug.Log(wwwObject.error);
            errorString.Value = "WWW Object is Null!";
            Finish();
            return;
        }

        // The error is copied on every poll, so errorString is cleared while the download runs
        // without trouble.
        errorString.Value = wwwObject.error;
        if (!string.IsNullOrEmpty(wwwObject.error))
        {
            Debug.Log(wwwObject.error);
            Finish();
            Fsm.Event(isError);
            return;
        }

        progress.Value = wwwObject.progress;
        // Completion is taken as progress equal to exactly 1; only then is the text read.
        if (progress.Value.Equals(1.0f))
        {
            string s = wwwObject.text;
            gameState.eachLine = new List<string>();
            // Splits on the newline character only, so CRLF text keeps a trailing carriage return
            // on each entry. The indices other actions use count entries from zero.
            gameState.eachLine.AddRange(s.Split("\n"[0]));
            Finish();
        }
    }
}

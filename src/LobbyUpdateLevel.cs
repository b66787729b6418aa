/*
 * Shows the level panel for a logged-in user, with level text and a progress bar sized by points,
 * and asks for the level-up screen when rewards are waiting; otherwise it hides the panel.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class LobbyUpdateLevel : ActionBase
{
    [RequiredField]
    public FsmGameObject levelObject, levelText, levelProgress;
    [RequiredField]
    public FsmInt maxProgressValue = 246;

    public override void OnEnter()
    {
        base.OnEnter();
        DoUpdateScreen();
        Finish();
    }

    protected void DoUpdateScreen()
    {
        if (gameState.isLoggedIn)
        {
            levelObject.Value.SetActive(true);
            levelText.Value.GetComponent<UILabel>().text = "Cấp " + gameState.userInfo.level;
            // Width scales linearly up to maxProgressValue. With 246, 30 of 60 points gives
            // (int)(30*246/60f) = 123. The float cast keeps the fraction until the final
            // truncation.
            levelProgress.Value.GetComponent<UISprite>().width = (int)((float)gameState.userInfo.currentPoint * maxProgressValue.Value / gameState.userInfo.requiredPoint);

            if (gameState.userInfo.reward.Length > 1)
            {
                // MainCreateScreen reads the screen name from the shared event data, so it must be
                // set before the broadcast.
                Fsm.EventData.StringData = "InGame - LevelUp";
                PlayMakerFSM.BroadcastEvent("MACHINE / Create Screen");
            }
        }
        else
        {
            levelObject.Value.SetActive(false);
        }
    }
}

/*
 * Runs the base entry step and finishes at once, doing nothing else.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class LobbyLogin : ActionBase
{
    public override void OnEnter()
    {
        base.OnEnter();
        
        Finish();
    }
}

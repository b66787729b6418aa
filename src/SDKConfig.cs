/*
 * Fills each label in itemConfigs with consecutive entries of gameState.eachLine starting at
 * indexStart, turning literal backslash-n into line breaks. For example, indexStart 40 puts entry
 * 40 in label 0 and entry 41 in label 1.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System;
using Procurios.Public;

public class SDKConfig : ActionBase
{
    public FsmInt indexStart;
    public UILabel[] itemConfigs;

    public override void OnEnter()
    {
        base.OnEnter();

        int indexStart = this.indexStart.Value;
        for (int i = 0; i < itemConfigs.Length; i++)
        {
            itemConfigs[i].text = gameState.eachLine[i + indexStart].Replace("\\n", "\n");
        }
        Finish();
    }
}

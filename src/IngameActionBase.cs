/*
 * Empty abstract base that groups in-game actions under ActionBase without adding members.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public abstract class IngameActionBase: ActionBase {
}

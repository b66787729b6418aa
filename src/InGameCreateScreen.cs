/*
 * Adds nothing to MainCreateScreen; it only gives the in-game screen its own type.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class InGameCreateScreen: MainCreateScreen {
}

/*
 * Prepares the kill-boss bonus screen on state entry and finishes at once. It resets the counters
 * shared through KillBossActionBase: ten pushes, zero winnings and a boss with 2 HP. It then
 * clears earlier spawned objects, fills the label texts, gives each icon a random sprite and
 * animates four prize amounts.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

// 初始化3Q killboss畫面
public class KillBossInitScreen3Q : KillBossActionBase {
  [RequiredField, CheckForComponent(typeof(UILabel))]
  public FsmGameObject times;
  [RequiredField, CheckForComponent(typeof(UILabel))]
  public FsmGameObject multiplier;
  public UILabelIncrement lbPrize1;
  public UILabelIncrement lbPrize2;
  public UILabelIncrement lbPrize3;
  public UILabelIncrement lbPrize4;
  public UISprite[] spriteIcons;


  public override void OnEnter() {
    base.OnEnter();

    int bet = gameState.roomInfo[gameState.roomId].bet;

    timesText = times.Value.GetComponent<UILabel>();
    multiplierText = multiplier.Value.GetComponent<UILabel>();

    dataIdx = 0;

    // for line push
    remainingTimes = 10;
    winchip = 0;
    totalWinChip = 0;

    // for boss's hp
    maxHp = 2;
    currentHp = maxHp;
    // Objects left from an earlier round are destroyed before the list is replaced, so none of
    // them stay in the scene.
    if (liveObjs != null) {
      foreach (var o in liveObjs) {
        GameObject.Destroy(o);
      }
    }
    liveObjs = new System.Collections.Generic.List<GameObject>();

    timesText.text = remainingTimes.ToString();

    multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier.ToString();

    foreach (var o in spriteIcons) {
      // The integer Range excludes its upper bound of 5, so each icon gets one of the four sprites
      // at random.
      switch (UnityEngine.Random.Range(1, 5)) {
        case 1: {
            o.spriteName = SpriteShield;
            break;
          }
        case 2: {
            o.spriteName = SpriteSpear;
            break;
          }
        case 3: {
            o.spriteName = SpriteArrow;
            break;
          }
        case 4: {
            o.spriteName = SpriteSword;
            break;
          }
      }
    }

    // Each prize is the multiplier times the room bet times a fixed factor; with multiplier 2 and
    // bet 100 the prizes are 4000, 3000, 2000 and 800.
    lbPrize1.TweenValue((long)(gameState.spinResult.bonusGameInfo.multiplier * bet * 20));
    lbPrize2.TweenValue((long)(gameState.spinResult.bonusGameInfo.multiplier * bet * 15));
    lbPrize3.TweenValue((long)(gameState.spinResult.bonusGameInfo.multiplier * bet * 10));
    lbPrize4.TweenValue((long)(gameState.spinResult.bonusGameInfo.multiplier * bet * 4));
    Finish();
  }
}

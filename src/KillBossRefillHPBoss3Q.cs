/*
 * Raises the boss's maximum HP by one and fills current HP up to it, then finishes.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

// 3Q killboss: 補滿魔王血量
public class KillBossRefillHPBoss3Q : KillBossActionBase {

  public override void OnEnter() {
    base.OnEnter();

    // refill HP
    maxHp++;
    currentHp = maxHp;

    Finish();
  }
}

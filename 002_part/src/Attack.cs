/*
 * Resolves one player attack on the current enemy as a coroutine started by Go. After the attack
 * animation, sound and a half-second wait, a single strength check decides the outcome: a win
 * rewards, saves and moves on, and a loss kills the player and shows the results menu.
 */
using System.Collections;
using UnityEngine;

public class Attack : MonoBehaviour
{
    public MenuGroup dungeonFinishMenu;

    public void Go()
    {
        StartCoroutine(AttackCoroutine());
    }

    IEnumerator AttackCoroutine()
    {
        Enemy enemy = Helpers.configManager.currentEnemy;
        Helpers.PlayAnim(gameObject, "Attack", Helpers.player.FacingDir);
        Helpers.audioManager.PlayPlayerAttack();

        yield return new WaitForSeconds(0.5f);

        // A returned value of 1 or more kills the enemy; anything below it ends in the player's
        // death.
        if (Calculations.PlayerAttackStrength(Globals.playerStats.power, enemy.strength) >= 1f)
        {
            Helpers.audioManager.PlayEnemyDeath();
            enemy.SetState(false);
            Globals.enemiesKilled++;
            Helpers.rewards.GoldRewardAfterEnemyKilled();
            Helpers.rewards.PowerRewardAfterEnemyKilled();
            // Child 0 of enemyDrops is switched on after every kill and child 1 only when a chest
            // also drops, so their order under enemyDrops matters.
            Helpers.configManager.enemyDrops.GetChild(0).gameObject.SetActive(true);
            if (Calculations.DoesEnemyDropTreasure(enemy.dropChance))
            {
                Helpers.rewards.RewardedWithChest(Helpers.configManager.defaultChest, true);
                Helpers.configManager.enemyDrops.GetChild(1).gameObject.SetActive(true);
            }
            Helpers.questManager.EvaluateQuest(enemy);

            // The record only ever rises, so beating an earlier dungeon's boss again leaves it
            // unchanged.
            if (Globals.actualRoomType == RoomType.boss && Globals.playerStats.lastFinishedDungeon < Globals.actualDungeon)
                Globals.playerStats.lastFinishedDungeon = Globals.actualDungeon;
            // Saving comes before the finish menu or the arrows, so progress is stored whatever
            // the player taps next.
            LoadSave.Save();

            // The finish screen grants the boss chest (DungeonFinish).
            if (Globals.actualRoomType == RoomType.boss)
                dungeonFinishMenu.Show(1f);
            else
                Helpers.gameManager.ShownextRoomArrows();
        }
        else
        {
            Helpers.player.Die(0f);
            Helpers.gameManager.resultsMenu.Show(1f);
        }
    }
}

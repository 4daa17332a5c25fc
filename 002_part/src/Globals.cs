/*
 * Game state shared through static fields: the current dungeon, room and room type, per-run
 * counters, and the PlayerStats object that LoadSave writes and replaces. The enemy, trap and
 * special-encounter counts are read from Helpers' child counts once, when Globals is first used,
 * so the tagged containers must exist in the scene by then; nothing here refreshes them.
 */
using UnityEngine;

public static class Globals
{
    public static RoomType actualRoomType = RoomType.enemy; // actual room type
    public static PlayerStats playerStats = new PlayerStats(); // initialize PlayerStats class
    /// <summary>
    /// Evaluated in the static initializer, so a missing "Enemies" object makes the first use of
    /// Globals throw.
    /// </summary>
    public static int numberOfEnemies = Helpers.enemies.childCount; // total number of enemies
    public static int numberOfTraps = Helpers.traps.childCount; // total number of traps
    public static int numberOfSpecialEncounters = Helpers.specialEncounters.childCount;// total number of special encouners
    public static int actualDungeon = 0;    // actual dungeon number
    public static int actualMaxRoomsInDungeon = 10;
    public static int actualRoom = 0; // actual room number in dungeon
    public static bool playerAlive = false; // set if player is alive
    public static int enemiesKilled = 0; // number of enemies killed
    public static int revivePriceInGems = 1;
    public static bool adForReviveWatched = false;
    public static bool mainMenuActive = false;
    public static float saleKoef = 1f;

    public static void InitNewPlayer()
    {
        // Resets every slot of each progress array to its starting value; array lengths come from
        // PlayerStats, and scalar fields such as gold are not touched.
        for (int i = 0; i < playerStats.unopenedChests.Length; i++)
        {
            playerStats.unopenedChests[i] = 0;
        }
        for (int i = 0; i < playerStats.trapDeathCount.Length; i++)
        {
            playerStats.trapDeathCount[i] = 0;
        }
        for (int i = 0; i < playerStats.visitedEnemies.Length; i++)
        {
            playerStats.visitedEnemies[i] = (int)RoomVisitState.none;
        }
        for (int i = 0; i < playerStats.visitedTraps.Length; i++)
        {
            playerStats.visitedTraps[i] = (int)RoomVisitState.none;
        }
        for (int i = 0; i < playerStats.visitedSpecialEncounters.Length; i++)
        {
            playerStats.visitedSpecialEncounters[i] = (int)RoomVisitState.notInicalized;
        }
        for (int i = 0; i < playerStats.visitedEnemiesFlag.Length; i++)
        {
            playerStats.visitedEnemiesFlag[i] = (int)RoomFlags.init;
        }
        for (int i = 0; i < playerStats.visitedTrapsFlag.Length; i++)
        {
            playerStats.visitedTrapsFlag[i] = (int)RoomFlags.init;
        }
        for (int i = 0; i < playerStats.visitedSpecialEncountersFlag.Length; i++)
        {
            playerStats.visitedSpecialEncountersFlag[i] = (int)RoomFlags.init;
        }
        for (int i = 0; i < playerStats.bossChestsCollected.Length; i++)
        {
            playerStats.bossChestsCollected[i] = 0;
        }
    }

    

    public static void ResetVariablesForGame()
    {
        // Clears only per-run values; actualDungeon and playerStats stay as they are.
        enemiesKilled = 0;
        actualRoom = 0;
        revivePriceInGems = 1;
        adForReviveWatched = false;
    }
    public static void CheckVariables()
    {
        for (int i = 0; i < playerStats.visitedSpecialEncounters.Length; i++)
        {
            // Only indices that also exist as children of the special-encounters container are
            // checked. An entry holding 9 becomes 0 when that child's SpecialEncounter is hidden
            // and 1 otherwise, and stays 9 when the child has no such component.
            if ( i < Helpers.specialEncounters.transform.childCount && playerStats.visitedSpecialEncounters[i] == 9)
            {
                SpecialEncounter sp = Helpers.specialEncounters.transform.GetChild(i).gameObject.GetComponent<SpecialEncounter>();
                if (sp != null)
                {
                    if (sp.hidden)
                    {
                        playerStats.visitedSpecialEncounters[i] = 0;
                    }
                    else
                    {
                        playerStats.visitedSpecialEncounters[i] = 1;
                    }
                }
            }
        }
    }
}

/*
 * Balance formulas for the dungeon game: enemy strength grows geometrically with the overall room
 * count, rewards and prices scale by a per-dungeon power, and percent rolls use
 * UnityEngine.Random. GetEnemyStrength also reads Globals.actualRoomType and Helpers.gameManager,
 * so the room type must be set before a boss's strength is asked for.
 */
using UnityEngine;

public static class Calculations
{
    static float dungeonPowerStep = 1.9125f;
    static int roomsInDungeon = 15;
    static float powerKoef = 5;

    public static float GetEnemyStrength(int dungeonNumber, int roomNumber)
    {
        // Rooms are counted across dungeons: dungeon 2 room 3 gives 1*15+3 = 18, and a boss counts
        // as four rooms further on.
        int enemyActualNumber = (dungeonNumber - 1) * roomsInDungeon;
        int enemyNo = enemyActualNumber + roomNumber;
        if (Globals.actualRoomType == RoomType.boss)
        {
            enemyNo += 4;
        }

        float retVal = 0;
        // Sums 1.9125^(i/15) for i from 0 to enemyNo-1, so each term grows by that base every 15
        // rooms. Dungeon 1 room 1 sums only i=0, giving 1, and powerKoef then makes it 5.
        for (int i = 0; i < enemyNo; i++)
        {
            float powerBase = (float)i/(float)roomsInDungeon;
            float partial = Mathf.Pow(dungeonPowerStep, powerBase);
            retVal += partial;
        }
        if (Helpers.gameManager.addRandomEnemyPower)
            retVal *= Random.Range(0.98f, 1.02f);
        retVal *= powerKoef;

        return retVal;
    }

    /// <summary>
    /// Logs dungeons 1 to 9; the first logged difference equals the first strength because
    /// prevStrength starts at 0.
    /// </summary>
    public static void TestEnemyStrength()
    {
        float prevStrength = 0;
        for (int i = 1; i < 9 + 1; i++)
        {
            for (int j = 1; j <= roomsInDungeon; j++)
            {
                float curStrength = GetEnemyStrength(i, j);
                Debug.Log("Dungeon " + i + ", Room " + j + " => Strength = " + curStrength + ". Difference: " + (curStrength - prevStrength));
                prevStrength = curStrength;
            }
        }
    }

    public static float PlayerAttackStrength(int playerPower, int enemyPower)
    {
        return ((float)playerPower / (float)enemyPower);
    }

    public static bool EnteringBoosRoom(int roomNo, int maxRoomsCount)
    {
        // diff je o kolik muze byt posunuta hranice boss, aby nevznikla konstantni rovnomerna situace
        int diff = 1;
        // The int Random.Range excludes its maximum, so the threshold is maxRoomsCount-1,
        // maxRoomsCount or maxRoomsCount+1 with equal chance; with 10 rooms, room 9 is a boss room
        // one time in three.
        int boosRoomNo = Random.Range(maxRoomsCount - diff, maxRoomsCount + diff + 1);

        if (roomNo >= boosRoomNo)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static int TrapAvoidanceProbability(AnimationCurve trapCurve, float trapDifficulty, int deathCount)
    {
        // 50 deaths against difficulty 100 evaluate the curve at 0.5, and a curve value of 0.3
        // there yields 30. The 0.99999 cap still rounds to 100, so results run from 0 to 100.
        float step = Mathf.Clamp01(deathCount / trapDifficulty);
        return Mathf.RoundToInt(100 * Mathf.Clamp(trapCurve.Evaluate(step), 0, 0.99999f));
    }

    public static bool TrapAvoided(int avoidanceProbability)
    {
        // rn is 0..99, so a probability of 0 never succeeds and 100 or more always succeeds.
        int rn = Random.Range(0, 100);
        if (avoidanceProbability > rn)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool DoesEnemyDropTreasure(int probability)
    {
        if (Random.Range(0, 100) < probability)
        {
            return true;
        }
        else
        {
            return false;
        }
        
    }

    public static int ChestOpenPrice(int timeInSeconds)
    {
        if (timeInSeconds <= 0)
            return 0;

        // One unit per started 600 seconds: 600 gives 1, 601 gives 2.
        if (timeInSeconds % 600 == 0)
            return timeInSeconds / 600;

        return timeInSeconds / 600 + 1;
    }

    public static bool QuestProgressed()
    {
        if (Random.Range(0, 100) < 50)
            return true;
        else return false;
    }

    public static int GetRewardValue(RewardOrigin _origin, RewardType _rewardType, int rewardFrom, int rewardTo, int _dungeon, int _room, bool _addKoef)
    {
        float baseKoef = 1;
        float plusKoef = 1;
        switch (_rewardType)
        {
            case RewardType.gold:
                baseKoef = 1.4f;
                break;
            case RewardType.gems:
                baseKoef = 1;
                plusKoef = 1;
                break;
            case RewardType.power:
                if (_addKoef)
                {
                    plusKoef = powerKoef;
                    baseKoef = 1.5f;
                }
                else
                {
                    plusKoef = 1;
                    baseKoef = 1.25f;
                }
                break;
        }
        // Gold in dungeon 3 gives 1.4^2 = 1.96, so a 10..20 range becomes 19.6..39.2 before
        // rounding. Types not in the switch keep a factor of 1.
        float koef = Mathf.Pow(baseKoef, _dungeon - 1) * plusKoef;
        int retVal = Mathf.RoundToInt(Random.Range(rewardFrom * koef, rewardTo * koef));
        if (Globals.playerStats.doubleGoldFromDungs && _rewardType == RewardType.gold && _origin == RewardOrigin.dungeon)
            retVal *= 2;
        return retVal;
    }

    public static int GetPriceValue(int priceFrom, int priceTo, int _dungeon, int _room)
    {
        float baseKoef = 1.6f;
        // Dungeon 1 leaves the range unchanged; dungeon 3 multiplies it by 2.56.
        float koef = Mathf.Pow(baseKoef, _dungeon - 1);
        return Mathf.RoundToInt(Random.Range(priceFrom * koef, priceTo * koef));
    }
}

/*
 * Save data for one player, serialized whole by LoadSave; defaults give a new player 25 power, 30
 * gold and 5 gems. The money fields use the anti-cheat ObscuredInt type, which LoadSave's binder
 * explicitly accepts. Array lengths fix how many chest slots and enemy, trap and special-encounter
 * rooms can be tracked.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class PlayerStats
{
    public int race;
    public ObscuredInt power = 25;
    public ObscuredInt gold = 30;
    public ObscuredInt gems = 5;
    public int lastFinishedDungeon = 0;
    public int language = 1;
    public DateTime openingChestTime;
    public byte openingChestSlot;
    public byte[] unopenedChests = new byte[5];
    public byte[] chestFoundInDungeon = new byte[5];
    public int[] trapDeathCount = new int[100];
    public byte[] visitedEnemies = new byte[100];
    public byte[] visitedTraps = new byte[100];
    public byte[] visitedSpecialEncounters = new byte[250];
    public byte[] visitedEnemiesFlag = new byte[100];
    public byte[] visitedTrapsFlag = new byte[100];
    public byte[] visitedSpecialEncountersFlag = new byte[250];
    public byte[] bossChestsCollected = new byte[100];
    public bool doubleGoldFromDungs = false;
    public bool autoTap = false;
    public bool doubleAutoTapSpeed = false;
    public bool soundsOn = true;
    public bool musicOn = true;
}

/*
 * Plays the chest slots through the scene as a player would: a helper awards chests and restarts
 * the game from its save file, then each test taps buttons by name, runs game time and checks both
 * the screen's text dump and the player stats. Slots are 0-based in unopenedChests, while the
 * button names and openingChestSlot count from 1, and an openingChestSlot of 0 means no chest is
 * opening. A slot holds its chest's 1-based type, 1 for the wooden chest, or 0 when empty.
 */
using System;
using UnityEngine;
using Xunit;

// Job 13: chests. Timers read DateTime.Now, so time is passed by moving openingChestTime.
public class ChestTests
{
    // A player who won these chests (1-based indexes) and came back to the main menu.
    static ChestsMenu PlayerWithChests(params int[] chests)
    {
        TestGame.NewPlayer();
        // Callers number chests from 1 but GetChest takes 0-based indexes, hence c - 1; each award
        // must succeed, so at most five chests can be passed, the number of slots.
        foreach (int c in chests) Assert.True(Helpers.rewards.RewardedWithChest(Helpers.definitions.GetChest(c - 1), true));
        // Restarts the game from the file the awards were saved to, so the chests menu starts from
        // the stored slots.
        TestGame.Start(PlayerPrefs.FilePath);
        return Helpers.rewards.chestMenu.GetComponent<ChestsMenu>();
    }

    static void Tap(string name, float seconds = 1f)
    {
        TestGame.Tap(name);
        // By default each tap is followed by one second of game time, so the menu's reactions have
        // run before the screen is read.
        TestGame.Run(seconds);
    }

    [Fact]
    public void WoodenChestOpensOnItsTimerAndIsClaimedWithItsRewards()
    {
        ChestsMenu menu = PlayerWithChests(1);
        Assert.True(TestGame.CanTap("chestSlot1"));
        Assert.False(TestGame.CanTap("chestSlot2"));

        Tap("chestSlot1");
        Assert.Contains("chestName: Wooden chest", TestGame.Screen);
        Assert.Contains("openForFreeText: Open for free", TestGame.Screen);
        Tap("openButton");
        Assert.Equal(1, Globals.playerStats.openingChestSlot);
        // The deadline is set from the real clock, and the window of 8 to 10 seconds left allows
        // for the time spent processing the tap and its run.
        Assert.InRange((Globals.playerStats.openingChestTime - DateTime.Now).TotalSeconds, 8, 10);
        Assert.DoesNotContain("chestName:", TestGame.Screen);
        // The prefix matches any reading from 00:00:00 to 00:00:09, so the exact second need not
        // be known.
        Assert.Contains("chestOpenTime: 00:00:0", TestGame.Screen);

        // The countdown, on the slot and in the detail.
        Globals.playerStats.openingChestTime = DateTime.Now.AddSeconds(5.5);
        Tap("chestSlot1");
        Assert.Contains("chestOpenTime: 00:00:05", TestGame.Screen);
        Assert.Contains("openTimeText: Opens in 00:00:05", TestGame.Screen);
        Assert.Equal("1", menu.priceText.text);

        // The time is up: viewing the chest claims it.
        Globals.playerStats.openingChestTime = DateTime.Now.AddSeconds(-1);
        TestGame.Run(0.1f);
        Tap("chestSlot1");
        Chest.ChestContents[] got = Helpers.definitions.GetChest(0).contents;
        // A new player starts with 30 gold and 5 gems, so each total is that start plus the wooden
        // chest's rolled reward, kept in its definition's calculatedReward.
        Assert.Equal(30 + got[0].calculatedReward, (int)Globals.playerStats.gold);
        Assert.Equal(5 + got[1].calculatedReward, (int)Globals.playerStats.gems);
        Assert.Contains("goldAmount: " + got[0].calculatedReward, TestGame.Screen);
        Assert.Contains("gemsAmount: " + got[1].calculatedReward, TestGame.Screen);
        Assert.Equal(0, Globals.playerStats.unopenedChests[0]);
        // Claiming empties slot 1 (index 0) and sets openingChestSlot back to 0, so no chest
        // counts as opening any more.
        Assert.Equal(0, Globals.playerStats.openingChestSlot);
        Tap("closeButton");
        Assert.False(TestGame.CanTap("chestSlot1"));
    }

    [Fact]
    public void ChestsOpenForGemsSkipTheWaitOrGoAfterAnAd()
    {
        // Slot 1 gets a silver chest (number 2), and slots 2 to 4 get wooden ones.
        ChestsMenu menu = PlayerWithChests(2, 1, 1, 1);
        Tap("chestSlot1");
        Tap("openButton");
        Assert.Equal(1, Globals.playerStats.openingChestSlot);

        // Another chest while one is opening costs gems: refused with too few.
        Globals.playerStats.gems = 0;
        Tap("chestSlot2");
        Assert.Equal("1", menu.priceText.text);
        Assert.DoesNotContain("openForFreeText", TestGame.Screen);
        Tap("openButton");
        Assert.Equal(1, Globals.playerStats.unopenedChests[1]);
        Assert.Contains("messageText: Not enough gems", TestGame.Screen);
        Globals.playerStats.gems = 10;
        Tap("openButton");
        Assert.Equal(9 + Helpers.definitions.GetChest(0).contents[1].calculatedReward, (int)Globals.playerStats.gems);
        Assert.Equal(0, Globals.playerStats.unopenedChests[1]);
        Assert.Equal(1, Globals.playerStats.openingChestSlot);
        Tap("closeButton");

        // Skipping the silver chest's hour costs 6 gems and stops its timer.
        int gems = Globals.playerStats.gems;
        Tap("chestSlot1");
        // The silver chest's wait is about an hour, so the reading matches 00:59:50 to 00:59:59;
        // skipping it costs 6 gems and clears openingChestSlot.
        Assert.Contains("openTimeText: Opens in 00:59:5", TestGame.Screen);
        Assert.Equal("6", menu.priceText.text);
        Tap("openButton");
        Assert.Equal(gems - 6 + Helpers.definitions.GetChest(1).contents[1].calculatedReward, (int)Globals.playerStats.gems);
        Assert.Equal(0, Globals.playerStats.openingChestSlot);
        Assert.Equal(0, Globals.playerStats.unopenedChests[0]);
        Tap("closeButton");

        // The opening chest removed after an ad: no reward, timer released.
        Tap("chestSlot3");
        Tap("openButton");
        int gold = Globals.playerStats.gold;
        Tap("chestSlot3");
        Tap("adButtonDetail");
        Assert.Contains("removeQuestion", TestGame.Screen);
        Tap("adButtonConfirm");
        Assert.Equal(0, Globals.playerStats.unopenedChests[2]);
        Assert.Equal(0, Globals.playerStats.openingChestSlot);
        Assert.Equal(gold, (int)Globals.playerStats.gold);
        Assert.False(TestGame.CanTap("chestSlot3"));
        Assert.DoesNotContain("chestName:", TestGame.Screen);

        // A chest's detail can be left without opening or removing it.
        Tap("chestSlot4");
        Tap("closeChestDetail");
        Assert.DoesNotContain("chestName:", TestGame.Screen);
        Assert.Equal(1, Globals.playerStats.unopenedChests[3]);
    }

    [Fact]
    public void FullSlotsRefuseANewChestWonOrBought()
    {
        TestGame.NewPlayer();
        Chest wooden = Helpers.chestsManager.woodenChest;
        for (int i = 0; i < 5; i++) Assert.True(Helpers.rewards.RewardedWithChest(wooden, true));
        Assert.Contains("messageText: Wooden chest", TestGame.Screen);
        TestGame.Run(20f);
        Assert.False(Helpers.rewards.RewardedWithChest(Helpers.chestsManager.silverChest, true));
        Assert.Contains("messageText: No empty chest slot", TestGame.Screen);
        // The refused silver chest leaves all five slots holding 1, the wooden chest's type.
        Assert.All(Globals.playerStats.unopenedChests, c => Assert.Equal(1, c));

        TestGame.Run(4f);
        Globals.playerStats.gems = 20;
        // Buying a chest in the shop while every slot is full is refused as well, and the 20 gems
        // are not taken.
        Tap("Shop");
        Tap("buyChest");
        Tap("Yes");
        Assert.Equal(20, (int)Globals.playerStats.gems);
        Assert.Contains("messageText: No empty chest slot", TestGame.Screen);
    }
}

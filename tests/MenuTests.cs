/*
 * Tests the game's menus by driving it through TestGame: start or restart a session, tap named
 * elements, advance simulated seconds, then read the text on screen and the captured log. They
 * cover the main menu, the shop, in-app purchases, info messages, visited rooms, the stats screen
 * and rate me. Tests share Globals.playerStats, PlayerPrefs and the custom data file. Stats edited
 * directly must be saved before a restart or they are lost. The tests that write the custom data
 * file delete it in finally, so no other test starts with the sale active.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Jobs 4, 14-18 and 21: the main menu, the shop, in-app purchases, info messages, visited
// rooms, the stats screen and rate me.
public class MenuTests
{
    /// <summary>
    /// A sale coefficient of 1.5 with banner text. A 360-gem pack shows 540, and granting it to a
    /// new player with 5 gems leaves 545.
    /// </summary>
    const string Sale = "{\"custom_bools\":[true],\"custom_floats\":[1.5],\"custom_strings\":[\"Gems +50%!\"]}";

    /// <summary>
    /// Advances time after each tap so the UI reacts before the test reads the screen. The default
    /// is one second.
    /// </summary>
    static void Tap(string name, float seconds = 1f)
    {
        TestGame.Tap(name);
        TestGame.Run(seconds);
    }

    /// <summary>
    /// Splitting gives one piece more than there are matches, so "a,b,c" on "," gives 3 pieces and
    /// a count of 2. Text without the part gives 1 piece and a count of 0.
    /// </summary>
    static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }

    static void Restart()
    {
        // Writes the stats to PlayerPrefs first, since the new session loads only from that file.
        LoadSave.Save();
        TestGame.Start(PlayerPrefs.FilePath);
    }

    [Fact]
    public void MainMenuShowsSlotsSaleBannerRateMeClockAndChecksTheSocialPanel()
    {
        File.WriteAllText(TestGame.CustomDataFile, Sale);
        try
        {
            TestGame.Start();
            // A probability of 1 with a low power threshold makes the rate-me prompt certain to
            // appear.
            Helpers.rateMeManager.probab = 1f;
            Helpers.rateMeManager.minPower = 10;
            // The log is captured so the social panel's message can be checked after the first
            // taps.
            string log = TestGame.Logged(() => { TestGame.Tap("Elf"); TestGame.Tap("OK"); TestGame.Run(2f); });
            string screen = TestGame.Screen;
            Assert.Contains("Social panel: no account is signed in", log);
            Assert.Equal(5, Count(screen, "priceText: 0\n"));
            // A new player has no chest, so the first slot can't be tapped.
            Assert.False(TestGame.CanTap("chestSlot1"));
            Assert.Contains("saleBanner: saleBanner", screen);
            Assert.Contains("rateMeText:", screen);
            Assert.DoesNotContain("notification:", screen);
            // The regex also accepts 23:59:5x, because up to a few seconds may pass before the
            // screen is read.
            Assert.Matches("nextGameDay: (24:00:00|23:59:5.)\n", screen);

            // Game days of 24 hours from the first start: 25 h 30 s later, 22:59:30 are left.
            PlayerPrefs.SetString("NextGameDayStart", DateTime.Now.AddHours(-25).AddSeconds(-30).Ticks.ToString());
            // Runs just over a second so the clock redraws with the shifted start.
            TestGame.Run(1.1f);
            Assert.Contains("nextGameDay: 22:59:", TestGame.Screen);

            File.Delete(TestGame.CustomDataFile);
            // After the file is gone, a restart drops the banner, so the sale is read from that
            // file at start.
            Restart();
            Assert.DoesNotContain("saleBanner", TestGame.Screen);
        }
        finally { File.Delete(TestGame.CustomDataFile); }
    }

    [Fact]
    public void NotificationLightsForUnreportedDiscoveriesOnly()
    {
        TestGame.NewPlayer();
        // A value of 2 with its flag still 0 counts as an unreported discovery.
        Globals.playerStats.visitedEnemies[1] = 2;
        Restart();
        Assert.Contains("notification: notification", TestGame.Screen);

        MainMenu menu = Helpers.gameManager.mainMenu.GetComponent<MainMenu>();
        PlayerStats s = Globals.playerStats;
        // Setting the matching flag to 1 marks the discovery as reported, so nothing is left to
        // light the notification.
        s.visitedEnemiesFlag[1] = 1;
        menu.ShowNotification();
        Assert.False(menu.notification.activeSelf);
        s.visitedTraps[0] = 2;
        menu.ShowNotification();
        Assert.True(menu.notification.activeSelf);
        s.visitedTrapsFlag[0] = 1;
        // A special encounter at 3 lights it, but at 1 it doesn't.
        s.visitedSpecialEncounters[0] = 3;
        menu.ShowNotification();
        Assert.True(menu.notification.activeSelf);
        s.visitedSpecialEncounters[0] = 1;
        menu.ShowNotification();
        Assert.False(menu.notification.activeSelf);
    }

    [Fact]
    public void ShopBuysAfterConfirmingAndRefusesTooLittleMoney()
    {
        TestGame.NewPlayer();
        // Power costs 50 gold for 5 power, so 100 gold allows exactly two buys.
        Globals.playerStats.gold = 100;
        Tap("Shop");
        Tap("buyPower");
        Assert.Contains("purchaseConfirmtext: Do you wish to purchase 5 power for 50 gold?", TestGame.Screen);
        Tap("No");
        Assert.Equal(100, (int)Globals.playerStats.gold);
        Assert.False(TestGame.CanTap("Yes"));

        Tap("buyPower");
        Tap("Yes");
        Assert.Contains("goldMenuText: 50", TestGame.Screen);
        Assert.Contains("powerMenuText: 30", TestGame.Screen);
        Tap("buyPower");
        Tap("Yes");
        Assert.Equal(0, (int)Globals.playerStats.gold);
        // With no gold left, a third buy is refused, and gold stays 0 and power stays 35.
        Tap("buyPower");
        Tap("Yes");
        Assert.Equal(0, (int)Globals.playerStats.gold);
        Assert.Equal(35, (int)Globals.playerStats.power);

        // The first gold purchase spends every gem and raises gold from 0 to 100. The second, with
        // no gems left, changes nothing.
        Tap("buyGold");
        Tap("Yes");
        Assert.Equal(100, (int)Globals.playerStats.gold);
        Assert.Equal(0, (int)Globals.playerStats.gems);
        Tap("buyGold");
        Tap("Yes");
        Assert.Equal(100, (int)Globals.playerStats.gold);
        Assert.Equal(0, (int)Globals.playerStats.gems);
    }

    [Fact]
    public void ShopSellsAChestForGemsIntoAFreeSlot()
    {
        TestGame.NewPlayer();
        // A chest costs 10 gems, so 20 becomes 10, and the chest fills the first free slot.
        Globals.playerStats.gems = 20;
        Tap("Shop");
        Tap("buyChest");
        Tap("Yes");
        Assert.Equal(10, (int)Globals.playerStats.gems);
        Assert.Equal(1, Helpers.NumberOfUnopenedChests());
        Assert.Contains("gemsMenuText: 10", TestGame.Screen);
        Tap("closeShop");
        Assert.True(TestGame.CanTap("chestSlot1"));
    }

    [Fact]
    public void StoreDeclinesPaymentsAndProcessPurchaseGrantsGoods()
    {
        TestGame.NewPlayer();
        Tap("Shop");
        Assert.Contains("saleText: 360", TestGame.Screen);
        // A real payment is declined here, so the 5 starting gems are unchanged.
        string log = TestGame.Logged(() => Tap("gemPack1"));
        Assert.Contains("declined", log);
        Assert.Equal(5, (int)Globals.playerStats.gems);
        Assert.True(TestGame.CanTap("doubleGoldButton1"));

        // Calling ProcessPurchase directly stands for a completed store transaction. The
        // consumable adds 360 gems (5 + 360 = 365), and the two non-consumables set flags that
        // hide their buttons.
        Purchaser.instance.ProcessPurchase(new PurchaseEventArgs(new Product(Purchaser.productInAP1, ProductType.Consumable)));
        Purchaser.instance.ProcessPurchase(new PurchaseEventArgs(new Product(Purchaser.productInAP4, ProductType.NonConsumable)));
        Purchaser.instance.ProcessPurchase(new PurchaseEventArgs(new Product(Purchaser.productInAP5, ProductType.NonConsumable)));
        TestGame.Run(0.5f);
        string screen = TestGame.Screen;
        Assert.Contains("gemsMenuText: 365", screen);
        Assert.Contains("doubleGoldBought: doubleGoldBought", screen);
        Assert.Contains("doubleAutoTapBought: doubleAutoTapBought", screen);
        Assert.False(TestGame.CanTap("doubleGoldButton1"));
        Assert.False(TestGame.CanTap("doubleAutoTapButton2"));

        // Restarting without LoadSave.Save shows the purchases were already saved when they were
        // granted.
        TestGame.Start(PlayerPrefs.FilePath);
        Assert.True(Globals.playerStats.doubleGoldFromDungs);
        Assert.True(Globals.playerStats.doubleAutoTapSpeed);
        Assert.Equal(365, (int)Globals.playerStats.gems);
    }

    [Fact]
    public void SaleFromTheServerDataBoostsTheGemPacks()
    {
        File.WriteAllText(TestGame.CustomDataFile, Sale);
        try
        {
            TestGame.NewPlayer();
            Tap("Shop");
            string screen = TestGame.Screen;
            Assert.Contains("saleInfoText: Gems +50%!", screen);
            Assert.Equal(3, Count(screen, "saleBanner: SALE"));
            Assert.Contains("saleText: 540\n", screen);
            Assert.Contains("saleText: 15,000\n", screen);
            Purchaser.instance.ProcessPurchase(new PurchaseEventArgs(new Product(Purchaser.productInAP1, ProductType.Consumable)));
            Assert.Equal(545, (int)Globals.playerStats.gems);

            // A coefficient of 1 or less is no sale.
            File.WriteAllText(TestGame.CustomDataFile, Sale.Replace("1.5", "0.5"));
            // Reopening the shop rereads the file, so the lower coefficient is applied.
            Tap("closeShop");
            Tap("Shop");
            Assert.DoesNotContain("SALE", TestGame.Screen);
            Assert.DoesNotContain("saleInfoText", TestGame.Screen);
            Assert.Contains("saleText: 360\n", TestGame.Screen);
            // The global coefficient falls back to exactly 1, which is why prices show their base
            // values.
            Assert.Equal(1f, Globals.saleKoef);
        }
        finally { File.Delete(TestGame.CustomDataFile); }
    }

    [Fact]
    public void InfoMessagesShowEachGainAndCostOneAfterAnother()
    {
        TestGame.NewPlayer();
        Globals.playerStats.gold = 100;
        Tap("Shop");
        Tap("buyPower");
        // Runs only half a second, so the first queued message is still showing.
        Tap("Yes", 0.5f);
        InfoMessage info = Helpers.infoMessage;
        Assert.Contains("messageText: Gold: -50", TestGame.Screen);
        Assert.DoesNotContain("Power: +5", TestGame.Screen);
        // The cost comes first in the minus color. The gain follows in the plus color about 3.5
        // seconds later, and the box closes after the last message.
        Assert.Equal(info.minusColor, info.background.color);
        TestGame.Run(3.5f);
        Assert.Contains("messageText: Power: +5", TestGame.Screen);
        Assert.Equal(info.plusColor, info.background.color);
        TestGame.Run(3.5f);
        Assert.DoesNotContain("messageText", TestGame.Screen);
    }

    [Fact]
    public void VisitedRoomsShowEachRoomByStateAndClearTheNewMarks()
    {
        TestGame.NewPlayer();
        PlayerStats s = Globals.playerStats;
        s.visitedEnemies[0] = 2;
        s.visitedTraps[1] = 2;
        // A special encounter at 1 is unlocked but not yet discovered. It gets no NEW mark, so
        // only the two rooms at 2 are marked.
        s.visitedSpecialEncounters[5] = 1;
        Restart();
        s = Globals.playerStats;
        Assert.Contains("notification: notification", TestGame.Screen);
        Tap("VisitedRooms");
        Transform rooms = Helpers.visitedRooms.roomsParent;
        Assert.Equal(15, rooms.childCount);
        Assert.Equal(2, Count(TestGame.Screen, "new: NEW"));

        VisitedRoomDetail detail = Helpers.visitedRoomDetail;
        // Opening a newly discovered room shows its name in white and sets its flag to 1, which
        // removes its NEW mark.
        Room(rooms, 0);
        Assert.Contains("titleText: Giant rat", TestGame.Screen);
        Assert.Contains("descText: A giant rat lurks in the dark.", TestGame.Screen);
        Assert.Equal(Color.white, detail.roomImage.color);
        Assert.Equal(1, s.visitedEnemiesFlag[0]);
        Room(rooms, 1);
        Assert.Contains("titleText: [monster]", TestGame.Screen);
        // An undiscovered room shows a placeholder title with its image in black.
        Assert.Equal(Color.black, detail.roomImage.color);
        Room(rooms, 6);
        Assert.Contains("titleText: Swinging blades", TestGame.Screen);
        // Opening room 6 clears the last NEW mark.
        Assert.Equal(0, Count(TestGame.Screen, "new: NEW"));
        Room(rooms, 7);
        Assert.Contains("You haven't discovered this room yet.", TestGame.Screen);
        Assert.False(detail.roomImage.enabled);
        Room(rooms, 12);
        Assert.Contains("The room was unlocked and awaits to be discovered.", TestGame.Screen);
        Assert.Equal("unlockedImage", detail.roomImage.sprite.name);
        // The detail reads the live stats each time it opens. Dropping the encounter to 0 turns
        // room 12 from unlocked to hidden.
        s.visitedSpecialEncounters[5] = 0;
        Room(rooms, 12);
        Assert.Contains("This room is hidden and must be unlocked first.", TestGame.Screen);
        Tap("closeRoomDetail");

        Tap("closeVisitedRooms");
        // Every new discovery has been viewed, so closing the list also turns off the
        // notification.
        Assert.DoesNotContain("notification:", TestGame.Screen);
    }

    static void Room(Transform rooms, int i)
    {
        // Room buttons are reached by child index rather than by name, so their click handler is
        // invoked directly.
        rooms.GetChild(i).GetComponent<Button>().onClick.Invoke();
        TestGame.Run(0.5f);
    }

    [Fact]
    public void StatsScreenShowsDodgeChancesNamesOnceDodgeableAndTheCodeAbove70Power()
    {
        TestGame.NewPlayer();
        // A fixed curve that rises to 0.95 makes the shown chances exact, with 95 % at most.
        Helpers.trapRoomsManager.trapDodgeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0.95f));
        Globals.playerStats.trapDeathCount[1] = 5;
        Tap("Stats");
        string screen = TestGame.Screen;
        // A trap the player has not found keeps its name hidden and shows a 0 % chance.
        Assert.Contains("trapName: Spike pit\ndodgeChance: 95 %\ntrapName: [not found yet]\ndodgeChance: 0 %", screen);
        Assert.DoesNotContain("Code: 7355", screen);
        Tap("closeStats");
        // At 71 power, above 70, the stats screen shows the code.
        Globals.playerStats.power = 71;
        Tap("Stats");
        Assert.Contains("codeText: Code: 7355", TestGame.Screen);
    }

    [Fact]
    public void RateMeAsksAboveMinPowerAndNeverAgainOnceRated()
    {
        TestGame.NewPlayer();
        RateMeManager rateMe = Helpers.rateMeManager;
        rateMe.probab = 1f;
        // A new player's power is below the threshold, so no prompt appears even with probability
        // 1.
        rateMe.CheckRateMe();
        TestGame.Run(0.5f);
        Assert.DoesNotContain("rateMeText", TestGame.Screen);
        Globals.playerStats.power = 101;
        rateMe.CheckRateMe();
        TestGame.Run(0.5f);
        Assert.Contains("rateMeText: Do you like the game? Rate it!", TestGame.Screen);

        // Rating opens the store page and closes the prompt.
        Assert.Contains("Opening URL: play.google.com", TestGame.Logged(() => Tap("Rate")));
        Assert.DoesNotContain("rateMeText", TestGame.Screen);
        // After a restart the rated state persists, so the prompt stays away even though power and
        // probability qualify.
        TestGame.Start(PlayerPrefs.FilePath);
        Globals.playerStats.power = 101;
        Helpers.rateMeManager.probab = 1f;
        Helpers.rateMeManager.CheckRateMe();
        TestGame.Run(0.5f);
        Assert.DoesNotContain("rateMeText", TestGame.Screen);
    }
}

// Jobs 6-12, 20 and 24: the dungeon, played through the scene's buttons.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class DungeonTests
{
    /// <summary>
    /// Read through Globals on each use rather than cached, so it gives whatever stats object is
    /// current at that moment.
    /// </summary>
    static PlayerStats P { get { return Globals.playerStats; } }

    /// <summary>
    /// Onward taps the first tappable arrow in this order: left before right, right before up.
    /// </summary>
    static readonly string[] arrows = { "arrowLeft", "arrowRight", "arrowUp" };

    // A new player in room 1 of dungeon 1 (always an enemy room); later rooms rolled with these weights.
    static void Explore(int enemy, int trap, int special)
    {
        NewPlayer();
        // The weights go on dungeon 1's config after NewPlayer and before the tap, and three
        // seconds covers the walk into room 1.
        Weights(Config(1), enemy, trap, special);
        Tap("Explore");
        Run(3f);
    }

    /// <summary>
    /// Dungeon configs are children of configsRoot in dungeon order, so dungeon n is child n - 1.
    /// </summary>
    static DungeonConfig Config(int n) { return Helpers.configManager.configsRoot.GetChild(n - 1).GetComponent<DungeonConfig>(); }

    static void Weights(DungeonConfig c, int enemy, int trap, int special)
    {
        c.enemyRoomWeight = enemy;
        c.trapRoomWeight = trap;
        c.specialEncounterWeight = special;
    }

    /// <summary>
    /// Taps the tap-to-fight button; two seconds covers the attack and the results that follow.
    /// </summary>
    static void Fight() { Tap("waitForTouchButton"); Run(2f); }

    static bool Arrows() { return arrows.Any(CanTap); }

    static void Onward(float seconds = 3f)
    {
        // First throws InvalidOperationException when no arrow is tappable, so a test that expects
        // arrows fails here rather than later.
        Tap(arrows.First(CanTap));
        Run(seconds);
    }

    // The last room of dungeon 1 (always the boss's), entered by the game's own entry point.
    static void Boss()
    {
        // StartNewRoom runs with the room number already set to 15, the number the boss tests rely
        // on.
        Globals.actualRoom = 15;
        Helpers.gameManager.StartNewRoom();
        Run(3f);
    }

    // Only this special encounter (1-based) is drawn by dungeon 1.
    static void Only(int encounter)
    {
        DungeonConfig c = Config(1);
        // The encounter is matched by its 1-based index; the sum is held in its own field and is
        // set to 100 to agree with the one weight left.
        foreach (DungeonConfig.SpecialConfig s in c.availableSpecials) s.weight = s.specialEncounter.index == encounter ? 100 : 0;
        c.specialsWeightsSum = 100;
    }

    // The special room with only this encounter, entered by the game's own entry point.
    static void Special(int encounter)
    {
        Only(encounter);
        // Enters the special room at once, without tapping an arrow.
        Helpers.specialEncounterManager.EnterSpecialEncounter();
        Run(1f);
    }

    // The number the screen shows in place of (\d+).
    static int Number(string pattern)
    {
        // Screen lines end with a newline, so appending it makes the pattern reach the end of a
        // line; the screen is shown on failure, and group 1 is the first (\d+) capture.
        Match m = Regex.Match(Screen, pattern + "\n");
        Assert.True(m.Success, Screen);
        return int.Parse(m.Groups[1].Value);
    }

    // Job 6.
    [Fact]
    public void EnemyRoomWalkInTapToFightAndWinGoldPowerChestAndArrows()
    {
        NewPlayer();
        // Zeroing the second enemy's weight leaves only the giant rat; the stored sum stays 100 to
        // match.
        Config(1).availableEnemies[1].weight = 0;
        Config(1).enemiesWeightsSum = 100;
        Tap("Explore");
        // At 1.2 seconds the player is still walking in, its height between -1.9 and 0.9 and the
        // fight button not shown yet; by 3 seconds it stands on its target.
        Run(1.2f);
        Assert.InRange(Helpers.player.transform.position.y, -1.9f, 0.9f);
        Assert.False(CanTap("waitForTouchButton"));
        Run(1.8f);
        string screen = Screen;
        Assert.Contains("enemyName: Giant rat", screen);
        Assert.Contains("dungIntoText2: Room: 1", screen);
        Assert.Contains("tapText: Tap to fight", screen);
        Assert.Equal(Helpers.player.targetPos, (Vector2)Helpers.player.transform.position);
        Assert.NotNull(Helpers.configManager.CurrentLayout);
        // Exactly one of the first three decorations under the decorations script is active in the
        // room.
        Assert.Equal(1, Enumerable.Range(0, 3).Count(i => Helpers.configManager.decorationsScript.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal(2, P.visitedEnemies[0]);
        Assert.False(Arrows());

        Tap("waitForTouchButton");
        Run(0.2f);
        Assert.True(Helpers.IsAnimPlaying(Helpers.player.playerAnimator, "Attack", Helpers.player.FacingDir));
        Run(1.8f);
        screen = Screen;
        Assert.DoesNotContain("Giant rat", screen);
        Assert.Contains("goldDrop: Gold dropped", screen);
        Assert.Contains("chestDrop: Chest dropped", screen);
        // From the 30 gold a new player starts with, the kill gives 1 or 2 gold and raises power
        // to 26, and the dropped chest lands in slot 1 as type 1.
        Assert.InRange((int)P.gold, 31, 32);
        Assert.Equal(26, (int)P.power);
        Assert.Equal(1, P.unopenedChests[0]);
        Assert.True(Arrows());
        // No error may have been recorded by the engine while the scene ran.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EnemyIsPickedByWeightAndDropsAChestByItsChance()
    {
        NewPlayer();
        DungeonConfig c = Config(1);
        // Only the skeleton (the second enemy) can be picked, and with its drop chance at 0 no
        // chest drops.
        c.availableEnemies[0].weight = 0;
        c.enemiesWeightsSum = 100;
        c.availableEnemies[1].enemy.dropChance = 0;
        Tap("Explore");
        Run(3f);
        Assert.Contains("enemyName: Skeleton", Screen);
        Fight();
        Assert.DoesNotContain("chestDrop", Screen);
        Assert.Equal(0, Helpers.NumberOfUnopenedChests());
        // The rat's entry stays 0 since it was never met, while the met skeleton's is 2.
        Assert.Equal(0, P.visitedEnemies[0]);
        Assert.Equal(2, P.visitedEnemies[1]);

        // A first room where no enemy is picked starts with none.
        NewPlayer();
        // With every enemy weight at 0 no enemy is picked, and room 1 is entered with none and
        // without errors.
        foreach (DungeonConfig.EnemyConfig e in Config(1).availableEnemies) e.weight = 0;
        Config(1).enemiesWeightsSum = 100;
        Tap("Explore");
        Run(3f);
        Assert.DoesNotContain("enemyName", Screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BoughtDoubleGoldDoublesTheGoldOfAKill()
    {
        int[] gained = new int[2];
        for (int run = 0; run < 2; run++)
        {
            // Each run starts a fresh player and gold gained is counted from 30; the doubling
            // check needs both runs to draw the same base gold.
            NewPlayer("Elf", 3);
            if (run == 1) Helpers.shop.BuyDoubleGoldFromDungs();
            Tap("Explore");
            Run(3f);
            Fight();
            gained[run] = P.gold - 30;
        }
        Assert.True(gained[0] > 0);
        Assert.Equal(2 * gained[0], gained[1]);
    }

    // Job 7.
    [Fact]
    public void ArrowWalksAndFadesIntoTheNextRoomOfTheWeightedType()
    {
        // Every room after the first is a special encounter, so the next room's type is known.
        Explore(0, 0, 100);
        Fight();
        // After 0.4 seconds of walking the player is still one unit (to two decimals) from its
        // target, still in room 1, with the fader's image on; two seconds more finish the change.
        Onward(0.4f);
        Assert.False(Arrows());
        Assert.Equal(1f, Vector3.Distance(Helpers.player.transform.position, Helpers.player.targetPos), 2);
        Assert.Equal(1, Globals.actualRoom);
        Assert.True(Helpers.fader.GetComponent<RawImage>().enabled);
        Run(2f);
        Assert.Equal(2, Globals.actualRoom);
        Assert.Equal(RoomType.special, Globals.actualRoomType);
        Assert.Contains("dungIntoText2: Room: 2", Screen);
        Assert.False(Helpers.fader.GetComponent<RawImage>().enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ArrowsFollowTheLayoutsExits()
    {
        Explore(100, 0, 0);
        Fight();
        DungeonConfig c = Config(1);
        // Expected arrows by ExitsType: 0 none (the boss layout), 1 all three, 2 left and up, 3
        // right and up, 4 left and right; with no layout at all the test expects type 1's arrows.
        string[] byExits = { "", "arrowLeft arrowRight arrowUp", "arrowLeft arrowUp", "arrowRight arrowUp", "arrowLeft arrowRight" };
        // Each ordinary layout, then the boss layout, then no layout is made current in turn
        // before the arrows are shown again.
        foreach (GameObject layout in c.availableLayouts.Concat(new[] { c.bossLayout, null }))
        {
            Helpers.configManager.CurrentLayout = layout == null ? null : layout.GetComponent<DungeonLayout>();
            Helpers.gameManager.ShownextRoomArrows();
            Assert.Equal(byExits[layout == null ? 1 : layout.GetComponent<DungeonLayout>().ExitsType], string.Join(" ", arrows.Where(CanTap)));
        }
    }

    [Fact]
    public void RoomTypeFollowsTheWeightsAndTheBossComesNearTheEnd()
    {
        Explore(100, 0, 0);
        Tap("cheatPower");
        // Each tuple puts all weight on one room type and names the type it must produce; room 2
        // is started directly each time.
        foreach (var w in new[] { (0, 100, 0, RoomType.trap), (0, 0, 100, RoomType.special), (100, 0, 0, RoomType.enemy) })
        {
            Weights(Config(1), w.Item1, w.Item2, w.Item3);
            Globals.actualRoom = 2;
            Helpers.gameManager.StartNewRoom();
            Assert.Equal(w.Item4, Globals.actualRoomType);
        }
        Transform layouts = Helpers.configManager.layoutsRoot;
        // One to four layouts sit under layoutsRoot, and only the current one is active.
        Assert.InRange(layouts.childCount, 1, 4);
        Assert.Equal(1, Enumerable.Range(0, layouts.childCount).Count(i => layouts.GetChild(i).gameObject.activeSelf));
        // Room 15 is the boss room: its layout has exit type 0, so no arrows; the warning is on
        // screen at 0.5 seconds and gone by 3.5, when the cave troll is there.
        Globals.actualRoom = 15;
        Helpers.gameManager.StartNewRoom();
        Assert.Equal(RoomType.boss, Globals.actualRoomType);
        Assert.Equal(0, Helpers.configManager.CurrentLayout.ExitsType);
        Run(0.5f);
        Assert.Contains("bossText: The boss is near!", Screen);
        Run(3f);
        Assert.DoesNotContain("bossText", Screen);
        Assert.Contains("enemyName: Cave troll", Screen);
    }

    // Job 8.
    [Fact]
    public void TrapRoomDeathRaisesTheDodgeChanceAndLeadsToTheResults()
    {
        Explore(0, 100, 0);
        // A straight curve from 0 to 0.5 sets the dodge chance, which is 0% with no deaths so far;
        // the message promises 10% after this first death.
        Helpers.trapRoomsManager.trapDodgeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0.5f));
        Fight();
        Onward();
        Assert.Equal(RoomType.trap, Globals.actualRoomType);
        Assert.Contains("infoText: You encountered Spike pit and you died.  You had 0% chance to avoid this trap. Next time it will raise to 10%.", Screen);
        Assert.False(Globals.playerAlive);
        // The test expects the spike pit's death at index 1 of trapDeathCount and its visit at
        // index 0 of visitedTraps.
        Assert.Equal(1, P.trapDeathCount[1]);
        Assert.Equal(2, P.visitedTraps[0]);
        // Confirming the trap message after the death leads to the defeat screen with its Replay
        // button.
        Tap("trapOK");
        Run(1f);
        Assert.Contains("defeat:", Screen);
        Assert.True(CanTap("Replay"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TrapIsPickedByWeightAndDodgedByTheCurveAtTheDeathsSoFar()
    {
        Explore(100, 0, 0);
        Fight();
        // A straight curve from 0 to 1; with the death count the trap cheat raises, the test
        // expects the blades to be avoided.
        Helpers.trapRoomsManager.trapDodgeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        // Dungeon 2 is made current with only trap rooms, and zeroing its first trap leaves the
        // swinging blades.
        DungeonConfig c = Helpers.configManager.CurrentConfig = Config(2);
        Weights(c, 0, 100, 0);
        c.availableTraps[0].weight = 0;
        c.trapsWeightsSum = 100;
        Tap("cheatTraps");
        Helpers.gameManager.StartNewRoom();
        Run(2f);
        Assert.Contains("infoText: In this room you encountered Swinging blades and you successfuly avoided it.", Screen);
        Tap("trapOK");
        Run(1f);
        Assert.True(Globals.playerAlive);
        Assert.True(Arrows());

        // A trap room where no trap is picked is passed through.
        c.availableTraps[1].weight = 0;
        Onward();
        Assert.Equal(RoomType.trap, Globals.actualRoomType);
        Assert.DoesNotContain("infoText", Screen);
        Assert.True(Arrows());
        Assert.Empty(Engine.Errors);
        c.availableTraps[1].weight = 100;
        // Setting the count at index 2 back to 0 brings the chance back to 0%, and the message
        // again promises 10% next time.
        P.trapDeathCount[2] = 0;
        Helpers.gameManager.StartNewRoom();
        Run(2f);
        Assert.Contains("You had 0% chance to avoid this trap. Next time it will raise to 10%.", Screen);
    }

    // Job 9.
    [Fact]
    public void TreasureRoomShowsTheRolledGoldAndGrantsItOnClose()
    {
        Explore(0, 0, 100);
        Fight();
        Only(1);
        int gold = P.gold;
        Onward();
        // The treasure's gold is rolled between 10 and 20 and read off the message; it is added
        // only after OK is tapped and a second has run.
        int found = Number("specialEncounterText: You found a chest full of (\\d+) gold coins.");
        Assert.InRange(found, 10, 20);
        Assert.Equal(2, P.visitedSpecialEncounters[0]);
        Tap("OkButton");
        Assert.False(CanTap("OkButton"));
        Run(1f);
        Assert.Equal(gold + found, (int)P.gold);
        Assert.DoesNotContain("specialEncounterText", Screen);
        Assert.True(Arrows());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MerchantsSellForGoldGemsOrAnAdAndNothingIsSoldWhenDeclinedOrTooPoor()
    {
        Explore(100, 0, 0);
        Fight();
        int gold = P.gold, power = P.power;
        // The merchant (encounter 2) sells 25 power: Yes pays the shown gold price, the ad gives
        // the power without gold, No changes nothing.
        Special(2);
        int price = Number("specialEncounterText: A merchant offers you 25 power.  You can pay (\\d+) gold or watch ad as payment.");
        Tap("YesButton");
        Run(1f);
        Assert.Equal(new[] { gold - price, power + 25 }, new int[] { P.gold, P.power });
        Assert.DoesNotContain("specialEncounterText", Screen);
        Assert.True(Arrows());
        Special(2);
        Tap("AdButton");
        Run(1f);
        Assert.Equal(new[] { gold - price, power + 50 }, new int[] { P.gold, P.power });
        Special(2);
        Tap("NoButton");
        Run(1f);
        // With only 5 gold, Yes buys nothing and both stats stay as they were.
        P.gold = 5;
        Special(2);
        Tap("YesButton");
        Run(1f);
        Assert.Equal(new[] { 5, power + 50 }, new int[] { P.gold, P.power });
        Assert.True(Arrows());
        int gems = P.gems;
        // The trader (encounter 8) sells 60 gold for gems and offers no ad, so 5 gold becomes 65.
        Special(8);
        price = Number("specialEncounterText: A trader offers you 60 gold.  Will you pay (\\d+) gems\\?");
        Assert.False(CanTap("AdButton"));
        Tap("YesButton");
        Run(1f);
        Assert.Equal(new[] { 65, gems - price }, new int[] { P.gold, P.gems });
        // After 30 seconds the trader is met again; the test expects the gems left to fall short
        // of the price, so the second purchase is refused and nothing changes.
        Run(30f);
        Special(8);
        Tap("YesButton");
        Assert.Contains("messageText: Not enough gems", Screen);
        Assert.Equal(new[] { 65, gems - price }, new int[] { P.gold, P.gems });
    }

    [Fact]
    public void DialogOptionsGiveARewardNothingAnUnlockOrDeath()
    {
        Explore(100, 0, 0);
        Fight();
        int gold = P.gold;
        Special(3);
        Assert.Contains("specialEncountersDialogText: An old hermit blocks the way.", Screen);
        Assert.Contains("optionText: Attack him", Screen);
        // The first option gives gold, read from the response, and closes the other options:
        // option 2 is no longer tappable.
        Tap("option1");
        gold += Number("dialogResponse: He gives you (\\d+) gold.");
        Assert.Equal(gold, (int)P.gold);
        Assert.False(CanTap("option2"));
        Tap("dialogOkButton");
        Run(1f);
        Assert.True(Arrows());
        // The next three visits take option 2, then option 3 twice: the first option 3 unlocks a
        // room, setting index 5 of visitedSpecialEncounters to 1, and the second finds it already
        // unlocked.
        string[] responses = { "Nothing happens.", "He shows you a hidden door.  A new room has been unlocked.", "Nothing happened as the room is already unlocked." };
        for (int i = 0; i < 3; i++)
        {
            Special(3);
            Tap(i == 0 ? "option2" : "option3");
            Assert.Contains("dialogResponse: " + responses[i], Screen);
            Tap("dialogOkButton");
            Run(1f);
        }
        Assert.Equal(gold, (int)P.gold);
        Assert.Equal(1, P.visitedSpecialEncounters[5]);
        Special(3);
        // Option 4 kills the player, so the dialog's OK is gone and the death button leads to the
        // defeat screen.
        Tap("option4");
        Assert.Contains("dialogResponse: He was a mighty wizard.", Screen);
        Assert.False(Globals.playerAlive);
        Assert.False(CanTap("dialogOkButton"));
        Tap("deathButton");
        Run(1f);
        Assert.Contains("defeat:", Screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LeverUnlocksTheHiddenVaultAndIsNotMetAgain()
    {
        Explore(100, 0, 0);
        Fight();
        // Before the lever is pulled the hidden vault (encounter 6) shows nothing and the arrows
        // are offered.
        Special(6);
        Assert.DoesNotContain("specialEncounterText", Screen);
        Assert.True(Arrows());
        Special(4);
        Assert.Contains("specialEncounterText: You pull a rusty lever.  A new room is now unlocked.", Screen);
        Assert.Equal(1, P.visitedSpecialEncounters[5]);
        Tap("OkButton");
        Run(1f);
        // A pulled lever is not met again, and the unlocked vault then gives one more chest.
        Special(4);
        Assert.DoesNotContain("specialEncounterText", Screen);
        int chests = Helpers.NumberOfUnopenedChests();
        Special(6);
        Assert.Matches("specialEncounterText: The hidden vault holds (Wooden|Silver|Golden|Magical) chest.", Screen);
        Tap("OkButton");
        Run(1f);
        Assert.Equal(chests + 1, Helpers.NumberOfUnopenedChests());
    }

    // Jobs 9 and 10.
    [Fact]
    public void KillQuestStartsInItsRoomCountsItsMonsterAndPaysOnCompletion()
    {
        Explore(0, 0, 100);
        Tap("cheatPower");
        DungeonConfig c = Config(1);
        // Only the skeleton can be met at first, so room 1's kill does not count toward the rat
        // quest.
        c.availableEnemies[0].weight = 0;
        c.enemiesWeightsSum = 100;
        Fight();
        // Room 2 is made the quest room (encounter 5); entering it again while the quest runs
        // shows nothing.
        Only(5);
        Onward();
        Assert.Contains("specialEncounterText: New quest  Kill 2 of Giant rat.", Screen);
        Assert.Contains("questState: Quest: 0/2", Screen);
        Tap("OkButton");
        Run(1f);
        Special(5);
        Assert.DoesNotContain("specialEncounterText", Screen);

        // From here every room holds an enemy: a skeleton kill leaves the count at 0/2, then with
        // only rats allowed two kills finish the quest.
        Weights(c, 100, 0, 0);
        Onward();
        Fight();
        Assert.Contains("questState: Quest: 0/2", Screen);
        c.availableEnemies[0].weight = 100;
        c.availableEnemies[1].weight = 0;
        Onward();
        Fight();
        Assert.Contains("questState: Quest: 1/2", Screen);
        int gems = P.gems;
        Onward();
        Fight();
        // The gem reward lies between 2 and 4 and is added to the gems held before the last room;
        // the quest then ends and its counter leaves the screen.
        int reward = Number("questResultsText: Quest Rat hunter was successfuly accomplished.  Your reward is (\\d+) gems.");
        Assert.InRange(reward, 2, 4);
        Assert.Equal(gems + reward, (int)P.gems);
        Assert.False(Helpers.questManager.isQuestActive);
        Assert.DoesNotContain("questState", Screen);
        // After the quest result the arrows are brought back with showArrowsButton.
        Tap("showArrowsButton");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CollectQuestProgressesOnEnteringEnemyRoomsNotOnKills()
    {
        Explore(100, 0, 0);
        Tap("cheatPower");
        // The bone quest counts enemy rooms entered, not kills; up to 12 rooms are walked until
        // its result appears, fighting wherever a fight is offered.
        Special(7);
        Assert.Contains("specialEncounterText: New quest  Collect 3 bones.", Screen);
        Tap("OkButton");
        Fight();
        Assert.Contains("questState: Quest: 0/3", Screen);
        int gold = 0;
        for (int rooms = 0; rooms < 12 && !Screen.Contains("questResultsText"); rooms++)
        {
            // Gold is read before each room, so when the result appears the total differs by the
            // reward alone: the completing room offers no fight.
            gold = P.gold;
            Onward();
            if (CanTap("waitForTouchButton")) Fight();
        }
        int reward = Number("questResultsText: Quest Bone collector was successfuly accomplished.  Your reward is (\\d+) gold.");
        Assert.InRange(reward, 20, 40);
        Assert.Equal(gold + reward, (int)P.gold);
        // The player then stands at its starting position, neither fight nor arrow button is
        // offered, and nextRoomButton brings the arrows.
        Assert.Equal(Helpers.player.initialPosition, (Vector2)Helpers.player.transform.position);
        Assert.False(CanTap("waitForTouchButton") || CanTap("showArrowsButton"));
        Tap("nextRoomButton");
        Assert.True(Arrows());
    }

    // Job 11.
    [Fact]
    public void BossFinishesTheDungeonWithItsChestAndUnlocksTheNextDungeon()
    {
        Explore(100, 0, 0);
        Tap("cheatPower");
        // With no enemy or boss dropping a chest, only the boss reward fills a slot: type 2, the
        // silver chest, in slot 1.
        foreach (DungeonConfig.EnemyConfig e in Config(1).availableEnemies) e.enemy.dropChance = 0;
        Config(1).boss.dropChance = 0;
        Fight();
        // Rooms are walked until the boss room, which comes at room 14, 15 or 16.
        for (int room = 2; room <= 16 && Globals.actualRoomType != RoomType.boss; room++)
        {
            Onward();
            Fight();
        }
        Assert.InRange(Globals.actualRoom, 14, 16);
        Run(1f);
        Assert.Contains("resultText: You finished dungeon no. 1", Screen);
        Assert.Contains("bossRoomRewardText: Your reward: Silver chest", Screen);
        Assert.Equal(new byte[] { 2, 0, 0, 0, 0 }, P.unopenedChests);
        // Finishing dungeon 1 records it and unlocks the dungeon 2 button, but not dungeon 3's.
        Assert.Equal(1, P.lastFinishedDungeon);
        Assert.False(Arrows());
        Tap("finishOK");
        Run(2f);
        Tap("Explore");
        Run(1f);
        Assert.True(CanTap("Dungeon1") && CanTap("Dungeon2"));
        Assert.False(CanTap("Dungeon3"));
        Tap("Dungeon2");
        Run(3f);
        Assert.Contains("dungIntoText1: Dungeon: 2", Screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BossChestIsGivenOncePerDungeonAndWaitsForAFreeSlot()
    {
        Explore(100, 0, 0);
        Tap("cheatPower");
        Config(1).boss.dropChance = 0;
        // All five slots are full for the first boss kill, so bossChestsCollected[1] stays 0; slot
        // 5 is emptied after each pass, so the second kill gives the silver chest (1) and the
        // third finds it already collected.
        for (int i = 0; i < 5; i++) P.unopenedChests[i] = 1;
        string[] rewards = { "Unfortunately there is no empty chest slot.", "Your reward: Silver chest", "You already collected chest in this dungeon." };
        foreach (string reward in rewards)
        {
            Boss();
            Fight();
            Assert.Contains("bossRoomRewardText: " + reward, Screen);
            Assert.Equal(reward == rewards[0] ? 0 : 1, P.bossChestsCollected[1]);
            P.unopenedChests[4] = 0;
        }
    }

    // Job 12.
    [Fact]
    public void DeathScreenRevivesForRisingGemsOrOneAdThenReplaysOrGoesToTheMenu()
    {
        Explore(100, 0, 0);
        // With power 1 the first fight is lost, opening the death screen with a revive for 1 gem.
        P.power = 1;
        Fight();
        Assert.Contains("defeat:", Screen);
        Assert.Contains("reviveForGemsText: 1", Screen);
        Assert.True(CanTap("reviveForGemsButton1") && CanTap("reviveForAdButton1") && CanTap("Replay"));
        Tap("reviveForGemsButton1");
        Run(1f);
        Assert.True(Globals.playerAlive);
        // The gem revive leaves 4 of the 5 gems a new player starts with, and the enemy is gone.
        Assert.Equal(4, (int)P.gems);
        Assert.False(Helpers.configManager.currentEnemy.gameObject.activeSelf);
        Onward();
        Fight();
        // The second death raises the gem price to 2; the ad revive costs no gems.
        Assert.Contains("reviveForGemsText: 2", Screen);
        Tap("reviveForAdButton1");
        Run(1f);
        Assert.True(Globals.playerAlive);
        Assert.Equal(4, (int)P.gems);
        // With 1 gem left and the one ad used, neither revive is offered on the third death.
        P.gems = 1;
        Onward();
        Fight();
        Assert.Contains("notEnoughGems: Not enough gems", Screen);
        Assert.Contains("adNotAvailable: Ad not available", Screen);
        Assert.False(CanTap("reviveForGemsButton1") || CanTap("reviveForAdButton1"));
        // Replay restarts the dungeon at room 1, where the revive price is back at 1 and the ad is
        // offered again.
        Tap("Replay");
        Run(3f);
        Assert.Contains("dungIntoText2: Room: 1", Screen);
        Assert.True(Globals.playerAlive);
        Fight();
        Assert.Contains("reviveForGemsText: 1", Screen);
        Assert.True(CanTap("reviveForAdButton1"));
        // Going to the menu ends the run; exploring again starts a fresh fight.
        Tap("Menu");
        Run(2f);
        Assert.DoesNotContain("enemyName", Screen);
        Tap("Explore");
        Run(3f);
        Assert.Contains("tapText: Tap to fight", Screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NoReviveAfterDeathInTheBossRoom()
    {
        Explore(100, 0, 0);
        Fight();
        Boss();
        Fight();
        Assert.Contains("defeat:", Screen);
        Assert.True(CanTap("Replay") && CanTap("Menu"));
        // Only the text after the last Buttons: heading is searched, so the check covers just the
        // buttons on the defeat screen.
        Assert.DoesNotContain("reviveFor", Screen.Substring(Screen.LastIndexOf("Buttons:")));
    }

    // Job 20.
    [Fact]
    public void AutoTapStartsFightsByItselfTwiceAsFastWhenBought()
    {
        Explore(100, 0, 0);
        Tap("cheatPower");
        Fight();
        // The toggle starts off and switching it on sets autoTap; the double-speed text shows only
        // when the toggle is switched on while double speed is owned.
        Assert.Contains("autoTapToggle[off]", Screen);
        Tap("autoTapToggle");
        Assert.True(P.autoTap);
        Assert.DoesNotContain("doubleTapSpeedText", Screen);
        for (int pass = 0; pass < 2; pass++)
        {
            // Each pass walks 2.2 seconds into an enemy room; half a second later the fight button
            // is still up at normal speed but already gone at double speed, and by 2 seconds the
            // enemy is beaten.
            Onward(2.2f);
            Assert.True(CanTap("waitForTouchButton"));
            Run(0.5f);
            Assert.Equal(pass == 0, CanTap("waitForTouchButton"));
            Run(1.5f);
            Assert.False(Helpers.configManager.currentEnemy.gameObject.activeSelf);
            // Double speed is granted, then the toggle is switched off and on again, and only
            // switching it on shows the double-speed text.
            P.doubleAutoTapSpeed = true;
            Tap("autoTapToggle");
            Assert.DoesNotContain("doubleTapSpeedText", Screen);
            Tap("autoTapToggle");
            Assert.Contains("doubleTapSpeedText: Double auto-tap speed", Screen);
        }
    }

    [Fact]
    public void AutoTapSwitchedWhileTheTapIsAwaitedTakesEffect()
    {
        Explore(100, 0, 0);
        // Switching auto-tap on while the fight button waits starts that fight by itself;
        // switching it off during the next walk leaves the next fight to a tap.
        Tap("autoTapToggle");
        Run(2f);
        Assert.False(CanTap("waitForTouchButton"));
        Assert.False(Helpers.configManager.currentEnemy.gameObject.activeSelf);
        Onward(2.2f);
        Tap("autoTapToggle");
        Run(3f);
        Assert.True(CanTap("waitForTouchButton"));
    }

    // Job 24.
    [Fact]
    public void CheatsAndRedeemCodesGrantAndResetValuablesClears()
    {
        NewPlayer();
        // All six cheats, then redeem codes of types 0 to 3 and 9 with amounts 7, 14, 21, 28 and
        // 35.
        foreach (string cheat in new[] { "cheatGold", "cheatGems", "cheatPower", "cheatTraps", "cheatUnlockDungeons", "cheatUnlockVisitedRooms" })
            Tap(cheat);
        for (int type = 0; type < 5; type++) Helpers.rewards.RedeemCode(type == 4 ? 9 : type, 7 * (type + 1));
        PlayerStats p = P;
        Assert.Equal(new[] { 1044, 112, 1046, 1000, 2, 11, 2 }, new int[] { p.gold, p.gems, p.power, p.trapDeathCount[1], p.visitedTraps[0], p.lastFinishedDungeon, p.visitedSpecialEncounters[5] });
        Assert.True(p.doubleGoldFromDungs);
        Run(1f);
        // The menu writes gold with a thousands separator.
        Assert.Contains("goldMenuText: 1,044", Screen);
        Tap("Explore");
        Run(1f);
        Assert.True(CanTap("Dungeon2"));
        Tap("Back");
        // Resetting sets gold, gems, the last finished dungeon and the trap counts to 0 and power
        // to 25 on the same stats object; after a restart from the save the menu shows those
        // values while the bought double gold stays.
        Tap("resetValuables");
        Assert.Equal(new[] { 0, 0, 25, 0, 0, 0 }, new int[] { p.gold, p.gems, p.power, p.lastFinishedDungeon, p.trapDeathCount[1], p.visitedTraps[0] });
        Start(PlayerPrefs.FilePath);
        Assert.Contains("goldMenuText: 0", Screen);
        Assert.Contains("powerMenuText: 25", Screen);
        Assert.True(P.doubleGoldFromDungs);
    }
}

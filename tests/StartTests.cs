/*
 * The tests drive the game through TestGame. Each test starts a fresh scene with a new or given
 * save file, steps frames, taps buttons by name and checks the text that Program.Screen reports.
 * StartTests covers the intro, race choice, saving and reloading. MenuJobsTests covers exploring,
 * audio toggles, links, quitting and developer calls. TestGame resets shared static state on each
 * Start, so the tests depend on running one at a time.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void IntroThenRaceSelectionForANewPlayer()
    {
        TestGame.Start(null, 1, 1f);
        Assert.Contains("introText:", TestGame.Screen);
        Assert.DoesNotContain("chooseRace", TestGame.Screen);
        TestGame.Run(2f);
        Assert.DoesNotContain("introText:", TestGame.Screen);
        Assert.Contains("chooseRace: Choose your race", TestGame.Screen);
        // OK stays untappable until a race is picked. CanTap searches only the text after the last
        // "Buttons:" label.
        Assert.False(TestGame.CanTap("OK"));
        Assert.True(TestGame.CanTap("Elf"));
    }

    [Fact]
    public void PickedRaceIsSavedAndMainMenuShowsTheStartingValues()
    {
        TestGame.NewPlayer("Goblin");
        string screen = TestGame.Screen;
        Assert.Contains("goldMenuText: 30", screen);
        Assert.Contains("gemsMenuText: 5", screen);
        Assert.Contains("powerMenuText: 25", screen);
        Assert.True(TestGame.CanTap("Explore"));
        // Exactly one object is expected under the menu player image root once the race is chosen.
        Assert.Equal(1, Helpers.player.menuPlayerImageRoot.childCount);
        Assert.Equal((int)PlayerRace.goblin, Globals.playerStats.race);
    }

    [Fact]
    public void RestartLoadsTheSaveAndGoesStraightToTheMainMenu()
    {
        TestGame.NewPlayer("Spider");
        TestGame.Tap("cheatGold");
        TestGame.Run(1f);
        // Reusing this player's prefs file makes Start reopen the save instead of creating a fresh
        // file.
        string prefs = PlayerPrefs.FilePath;
        TestGame.Start(prefs);
        Assert.Equal((int)PlayerRace.spider, Globals.playerStats.race);
        // The starting 30 gold plus the cheat's 1,000 gives 1,030, so the cheat's gold survived
        // the restart.
        Assert.Contains("goldMenuText: 1,030", TestGame.Screen);
        Assert.DoesNotContain("chooseRace", TestGame.Screen);

        // A save holding a type the game doesn't write is refused.
        MemoryStream ms = new MemoryStream();
        // A BinaryFormatter payload of an unexpected type is Base64-encoded and stored under the
        // company-plus-product-name key, and Load must throw instead of returning.
        new BinaryFormatter().Serialize(ms, new Chest.ChestContents());
        PlayerPrefs.SetString(Application.companyName + Application.productName, Convert.ToBase64String(ms.ToArray()));
        Assert.Throws<SerializationException>(() => LoadSave.Load());
    }
}

public class MenuJobsTests
{
    [Fact]
    public void ExploreStartsDungeonOneAtOnceBeforeAnyIsFinished()
    {
        // A player with no finished dungeon goes from Explore straight into dungeon one, with no
        // Dungeon1 button to pick.
        TestGame.NewPlayer();
        TestGame.Tap("Explore");
        TestGame.Run(3f);
        Assert.Contains("dungIntoText1: Dungeon: 1", TestGame.Screen);
        Assert.True(TestGame.CanTap("waitForTouchButton"));
        Assert.False(TestGame.CanTap("Dungeon1"));

        TestGame.NewPlayer();
        // Unlocking dungeons makes Explore show the selection list instead.
        TestGame.Tap("cheatUnlockDungeons");
        TestGame.Tap("Explore");
        TestGame.Run(1f);
        TestGame.Tap("Dungeon1");
        // A repeat tap right after the first must not be accepted once the dungeon has started.
        Assert.NotEqual("Tapped Dungeon1.", Program.Tap("Dungeon1"));
        TestGame.Run(3f);
        Assert.Contains("dungIntoText2: Room: 1", TestGame.Screen);
        // Power is cut to 1 before the fight. Returning through Menu must still offer the unlocked
        // Dungeon1 and Dungeon3.
        Globals.playerStats.power = 1;
        TestGame.Tap("waitForTouchButton");
        TestGame.Run(2f);
        TestGame.Tap("Menu");
        TestGame.Run(2f);
        TestGame.Tap("Explore");
        TestGame.Run(1f);
        Assert.True(TestGame.CanTap("Dungeon1") && TestGame.CanTap("Dungeon3"));
    }

    [Fact]
    public void SoundAndMusicTogglesAreSavedAndMusicFollowsTheGameState()
    {
        TestGame.NewPlayer();
        AudioManager audio = Helpers.audioManager;
        // A new player sees both icons in their on state.
        Assert.Equal(new[] { audio.soundsOnImage, audio.musicOnImage }, new[] { audio.soundsIcon.sprite, audio.musicIcon.sprite });
        Assert.Contains(audio.musicAudioSource.playing, audio.menuMusicClips);
        TestGame.Tap("Explore");
        TestGame.Run(3f);
        Assert.Contains(audio.musicAudioSource.playing, audio.gameMusicClips);
        TestGame.Run(45f);
        Assert.True(audio.musicAudioSource.isPlaying);
        TestGame.Tap("waitForTouchButton");
        TestGame.Run(1f);
        // Tapping the wait button starts the fight, and the enemy death sound must be playing one
        // second later.
        Assert.True(audio.enemyDeath.isPlaying);

        TestGame.NewPlayer();
        TestGame.Tap("Sounds");
        TestGame.Tap("Music");
        Assert.False(Helpers.audioManager.musicAudioSource.isPlaying);
        // Restarting on the same prefs file checks that both toggles were saved as off.
        TestGame.Start(PlayerPrefs.FilePath);
        Assert.Equal(Helpers.audioManager.soundsOffImage, Helpers.audioManager.soundsIcon.sprite);
        Assert.Equal(Helpers.audioManager.musicOffImage, Helpers.audioManager.musicIcon.sprite);
        TestGame.Run(10f);
        Assert.False(Helpers.audioManager.musicAudioSource.isPlaying);
        // With sounds off, playing the chest sound leaves its source silent.
        Helpers.audioManager.PlayChestOpen();
        Assert.False(Helpers.audioManager.chestOpen.isPlaying);
    }

    [Fact]
    public void SocialButtonsOpenTheirPages()
    {
        TestGame.NewPlayer();
        // Logged captures standard error, where the opened links are written, so the three taps
        // are checked as text.
        string log = TestGame.Logged(() => { TestGame.Tap("Facebook"); TestGame.Tap("Twitter"); TestGame.Tap("GooglePlay"); });
        Assert.Contains("Opening URL: fb.com", log);
        Assert.Contains("Opening URL: twitter.com", log);
        Assert.Contains("Opening URL: play.google.com", log);
    }

    [Fact]
    public void EscapeQuitsFromTheMainMenuButNotDuringADungeon()
    {
        TestGame.NewPlayer();
        TestGame.Tap("Explore");
        TestGame.Run(3f);
        // Neither Escape nor a direct GoQuitGame call quits while a dungeon is running.
        Engine.PressKey(KeyCode.Escape);
        TestGame.Run(0.1f);
        Assert.False(Application.isQuitting);
        Helpers.quitManager.GoQuitGame();
        Assert.False(Application.isQuitting);

        TestGame.NewPlayer();
        Engine.PressKey(KeyCode.Escape);
        TestGame.Run(0.1f);
        // From the main menu, three frames after Escape are enough to quit.
        Assert.True(Application.isQuitting);
        TestGame.NewPlayer();
        TestGame.Tap("Quit");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void DeveloperCallsLogTheirResults()
    {
        TestGame.NewPlayer();
        GameObject dev = new GameObject("dev");
        string log = TestGame.Logged(() =>
        {
            Calculations.TestEnemyStrength();
            dev.AddComponent<UnityEngine.Purchasing.DemoInventory>().Fulfill("100.gold.coins");
            // A null product id must be reported as unrecognized, not fulfilled.
            dev.GetComponent<UnityEngine.Purchasing.DemoInventory>().Fulfill(null);
            dev.AddComponent<AdManager.UnityAdsExample>().ShowRewardedAd();
        });
        Assert.Contains("Dungeon 9, Room 15 => Strength = ", log);
        Assert.Contains("You Got Money!", log);
        Assert.Contains("Unrecognized productId \"\"", log);
        Assert.Contains("rewardedVideoZone", log);
    }
}

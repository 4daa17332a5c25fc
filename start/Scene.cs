// Unity's part: the scene, built in code. Only what the scripts look up or are handed: the tagged
// objects, the intro, the menus, the HUD, prefabs under an inactive holder, small data, and the
// buttons wired as the scene would wire them. Art and sound are blank placeholders.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using BrivaVia;

public static class Scene
{
    /// <summary>
    /// Obj uses this in place of a null parent, so the Prefabs holder, the managers, the chests and
    /// everything else given null end up under the canvas. Only the canvas itself, created while
    /// this is still null, is a root object.
    /// </summary>
    static Transform canvas;

    public static void Build()
    {
        canvas = Obj("Canvas", null).transform;
        // Created inactive, so every prefab built under it is inactive in the hierarchy and never
        // reaches the screen or the tap list. VisitedRooms instantiates its room copies from here.
        Transform prefabs = Obj("Prefabs", null, false).transform;

        // Tagged managers.
        GameObject controller = Obj("GameController", null, tag: "GameController");
        GameManager gameManager = controller.AddComponent<GameManager>();
        // GameManager and QuitGame start disabled: Unity still calls Awake on a disabled
        // behaviour, but not Start or Update until it is enabled.
        gameManager.enabled = false;
        controller.AddComponent<QuitGame>().enabled = false;
        controller.AddComponent<AdManager>();
        // A new hours-based checker with its field defaults, giving 24-hour game days counted from
        // the time first stored under its PlayerPrefs key.
        controller.AddComponent<NextTimeChecker>().SignUp_RewardPath_Hours = new NextGameDayChecker_Hours();
        gameManager.RPSocialPanel = controller.AddComponent<SocialPanel>();

        // The fader and its image both start disabled, and Intro is handed this fader below.
        Fader fader = Add<Fader>("Fader", canvas, "Fader");
        fader.gameObject.AddComponent<RawImage>().enabled = false;
        fader.enabled = false;

        AudioManager audio = Add<AudioManager>("AudioManager", null, "AudioManager");
        audio.gameObject.AddComponent<AudioSource>();
        audio.enabled = false;
        // The music lists hold two, two and one clips, each a blank 40-second clip named by list
        // and number, such as gameMusic1 and gameMusic2.
        audio.gameMusicClips = Clips("gameMusic", 2, 40f);
        audio.menuMusicClips = Clips("menuMusic", 2, 40f);
        audio.ambientMusicClips = Clips("ambientMusic", 1, 40f);

        InfoMessage info = Add<InfoMessage>("InfoMessage", canvas, "InfoMessage");
        info.background = Add<RawImage>("background", info.transform);
        info.messageText = Add<Text>("messageText", info.background.transform);
        // The message panel starts 100 units up, matching MenuMove's hide position of (0, 100).
        info.background.transform.localPosition = new Vector3(0f, 100f, 0f);
        MenuMove move = info.gameObject.AddComponent<MenuMove>();
        move.target = (RectTransform)info.background.transform;
        move.positionForHide = new Vector2(0f, 100f);
        // Each message type gets only its text, and any other MessageType fields keep their
        // defaults.
        info.messageTypeGold = Message("Gold");
        info.messageTypeGems = Message("Gems");
        info.messageTypeChest = Message("Chest");
        info.messageTypeChestOpen = Message("Chest opened");
        info.messageTypePower = Message("Power");
        info.messageTypeQuest = Message("Quest");
        info.notEnoughGold = Message("Not enough gold");
        info.notEnoughGems = Message("Not enough gems");
        info.notEnoughChestSlots = Message("No empty chest slot");
        info.buyDoubleGold = Message("Double gold from dungeons bought");
        info.buyDoubleAutoTapSpeed = Message("Double auto-tap speed bought");

        // Chests, in index order.
        ChestsManager chests = Add<ChestsManager>("Chests", null, "Chests");
        // After the name, NewChest takes the open time, the index, then gold, gems and power as
        // from/to ranges. The wooden chest gives 20 to 40 gold, 1 to 3 gems and 0 to 0 power. The
        // golden chest's 4 * 3600 is 14400, and ChestSlot prices that figure with the same
        // Calculations.ChestOpenPrice it applies to seconds left.
        chests.woodenChest = NewChest(chests.transform, "Wooden chest", 10, 1, 20, 40, 1, 3, 0, 0);
        chests.silverChest = NewChest(chests.transform, "Silver chest", 3600, 2, 50, 100, 3, 6, 1, 3);
        chests.goldenChest = NewChest(chests.transform, "Golden chest", 4 * 3600, 3, 150, 300, 8, 15, 3, 6);
        chests.magicalChest = NewChest(chests.transform, "Magical chest", 8 * 3600, 4, 500, 900, 20, 40, 8, 12);

        // Enemies, traps and special encounters, indexed from 1 in child order.
        Transform enemyRoot = Obj("Enemies", canvas, tag: "Enemies").transform;
        // Drop chances fall from 100 for the rat to 10 for the troll and the lich, which are the
        // bosses of the two dungeon configs below. After a kill, Attack passes this value to
        // Calculations.DoesEnemyDropTreasure.
        Enemy rat = NewEnemy(enemyRoot, "Giant rat", 100);
        Enemy skeleton = NewEnemy(enemyRoot, "Skeleton", 60);
        Enemy ghoul = NewEnemy(enemyRoot, "Ghoul", 40);
        Enemy troll = NewEnemy(enemyRoot, "Cave troll", 10);
        Enemy lich = NewEnemy(enemyRoot, "Lich king", 10);

        TrapRoomsManager trapRooms = Add<TrapRoomsManager>("Traps", null, "Traps");
        // The keys are (0, 0), (0.2, 0.3) and (1, 0.95). This Keyframe constructor gives flat
        // tangents, so between keys the curve stays within their values and never exceeds 0.95 on
        // 0 to 1.
        trapRooms.trapDodgeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 0.3f), new Keyframe(1f, 0.95f));
        // The trap difficulties are 5 and 10, and the traps take indexes 1 and 2 from their order
        // under the Traps object.
        Trap spikes = NewTrap(trapRooms.transform, "Spike pit", "Sharp spikes wait under a thin floor.", 5);
        Trap blades = NewTrap(trapRooms.transform, "Swinging blades", "Blades swing from the ceiling.", 10);

        GameObject specials = Obj("SpecialEncounters", null, tag: "SpecialEncounters");
        SpecialEncounters encounters = specials.AddComponent<SpecialEncounters>();
        // SpecialEncounters and Quests share one tagged object whose children are the encounters.
        // Their indexes run from 1 to 8 in creation order, which makes the vault 6.
        Quests quests = specials.AddComponent<Quests>();
        SpecialEncounter treasure = NewEncounter(specials.transform, "Treasure", SpecialEncounterType.treasure, "You found a chest full of %%.");
        treasure.rewardType = RewardType.gold;
        treasure.rewardFrom = 10;
        treasure.rewardTo = 20;
        SpecialEncounter merchant = NewEncounter(specials.transform, "Merchant", SpecialEncounterType.merchant, "A merchant offers you %% &&.");
        merchant.payMerchantIn = ShopCurrency.gold;
        merchant.goodsOfferred = GoodsForPurchase.power;
        merchant.goodsQuantity = 5;
        merchant.priceFrom = 20;
        merchant.priceTo = 30;
        merchant.payAlsoWithAd = true;
        SpecialEncounter dialog = NewEncounter(specials.transform, "Old hermit", SpecialEncounterType.options, "An old hermit blocks the way.");
        // Option arguments are the button text, response, outcome, reward type, reward range and
        // the room to unlock. Only the third answer unlocks anything, and it uses 6, the same
        // number as the lever and the hidden vault's index.
        dialog.dialogOptions = new SpecialEncounter.DialogOptions[]
        {
            Option("Ask for a gift", "He gives you %% gold.", AnswerOutcome.reward, RewardType.gold, 5, 10, 0),
            Option("Walk past", "Nothing happens.", AnswerOutcome.nothing, RewardType.none, 0, 0, 0),
            Option("Ask for secrets", "He shows you a hidden door.", AnswerOutcome.unlockRoom, RewardType.none, 0, 0, 6),
            Option("Attack him", "He was a mighty wizard.", AnswerOutcome.death, RewardType.none, 0, 0, 0),
        };
        SpecialEncounter lever = NewEncounter(specials.transform, "Lever room", SpecialEncounterType.unlocksAnotherRoom, "You pull a rusty lever.");
        lever.unlocks = 6;
        SpecialEncounter hunter = NewEncounter(specials.transform, "Rat hunter", SpecialEncounterType.quest, "Kill %% of &&.");
        // A kill quest on the rat object itself, needing two kills and paying 2 to 4 gems. Attack
        // calls Helpers.questManager.EvaluateQuest with each slain enemy.
        hunter.quest = new Quest { questType = QuestType.kill, monster = rat, quantity = 2 };
        hunter.rewardType = RewardType.gems;
        hunter.rewardFrom = 2;
        hunter.rewardTo = 4;
        SpecialEncounter vault = NewEncounter(specials.transform, "Secret vault", SpecialEncounterType.treasure, "The hidden vault holds %%.");
        // The vault is the only hidden encounter, and it rewards a chest with no range set, so
        // rewardFrom and rewardTo keep SpecialEncounter's defaults.
        vault.hidden = true;
        vault.rewardType = RewardType.chest;
        SpecialEncounter collector = NewEncounter(specials.transform, "Bone collector", SpecialEncounterType.quest, "Collect %% &&.");
        // A collect quest for three bones, paying 20 to 40 gold.
        collector.quest = new Quest { questType = QuestType.collect, itemToCollect = CollectedItems.bones, quantity = 3 };
        collector.rewardType = RewardType.gold;
        collector.rewardFrom = 20;
        collector.rewardTo = 40;
        SpecialEncounter trader = NewEncounter(specials.transform, "Gold trader", SpecialEncounterType.merchant, "A trader offers you %% &&.");
        // The trader works the other way from the merchant, selling 60 gold for 3 to 4 gems.
        trader.payMerchantIn = ShopCurrency.gems;
        trader.goodsOfferred = GoodsForPurchase.gold;
        trader.goodsQuantity = 60;
        trader.priceFrom = 3;
        trader.priceTo = 4;

        // Configs, layouts and decorations.
        GameObject layout1 = Layout(prefabs, "Crossroads", 1);
        GameObject layout2 = Layout(prefabs, "West passage", 2);
        GameObject layout3 = Layout(prefabs, "East passage", 3);
        GameObject layout4 = Layout(prefabs, "Side passages", 4);
        GameObject bossLayout = Layout(prefabs, "Throne room", 0);
        GameObject configMgr = Obj("ConfigManager", canvas, tag: "ConfigManager");
        ConfigManager config = configMgr.AddComponent<ConfigManager>();
        configMgr.AddComponent<Definitions>();
        config.layoutsRoot = Obj("layoutsRoot", configMgr.transform).transform;
        config.configsRoot = Obj("configsRoot", configMgr.transform).transform;
        config.enemyDrops = Obj("enemyDrops", configMgr.transform).transform;
        // goldDrop must stay child 0 and chestDrop child 1 of enemyDrops, because Attack turns on
        // child 0 after every kill and child 1 when a chest also drops. Both start hidden.
        Label("goldDrop", config.enemyDrops, "Gold dropped").gameObject.SetActive(false);
        Label("chestDrop", config.enemyDrops, "Chest dropped").gameObject.SetActive(false);
        // Attack grants this chest when a slain enemy drops treasure.
        config.defaultChest = chests.woodenChest;
        config.decorationsScript = Add<Decorations>("decorations", configMgr.transform);
        // Three inactive decorations, of which Decorations.ShowDecoration activates one at random.
        foreach (string d in new[] { "torches", "bones", "cobwebs" })
            Obj(d, config.decorationsScript.transform, false);
        // Both dungeons share the four layouts, the boss layout and all eight special encounters.
        // They differ in boss (troll or lich), boss chest (silver or golden), enemies and traps.
        NewConfig(config.configsRoot, "Dungeon 1", new[] { layout1, layout2, layout3, layout4 }, bossLayout, troll, chests.silverChest,
            new[] { rat, skeleton }, new[] { spikes }, new[] { treasure, merchant, dialog, lever, hunter, vault, collector, trader });
        NewConfig(config.configsRoot, "Dungeon 2", new[] { layout1, layout2, layout3, layout4 }, bossLayout, lich, chests.goldenChest,
            new[] { skeleton, ghoul }, new[] { spikes, blades }, new[] { treasure, merchant, dialog, lever, hunter, vault, collector, trader });

        // The menus.
        MenuGroup raceMenu = Menu("playerRaceSelection", out Transform raceContents);
        MenuGroup mainMenuGroup = Menu("mainMenu", out Transform mainContents);
        MenuGroup chestsMenuGroup = Menu("chestsMenu", out Transform chestsContents);
        MenuGroup chestDetailGroup = Menu("chestDetail", out Transform detailContents);
        MenuGroup chestRemoveGroup = Menu("chestRemove", out Transform removeContents);
        MenuGroup dungeonSelectGroup = Menu("dungeonSelect", out Transform dungeonContents);
        MenuGroup resultsGroup = Menu("resultsMenu", out Transform resultsContents);
        MenuGroup trapMenu = Menu("trapMenu", out Transform trapContents);
        MenuGroup specialMenu = Menu("specialEncountersMenu", out Transform specialContents);
        MenuGroup dialogMenu = Menu("specialEncountersDialog", out Transform dialogContents);
        MenuGroup questMenu = Menu("questResults", out Transform questContents);
        MenuGroup finishMenu = Menu("dungeonFinish", out Transform finishContents);
        MenuGroup shopGroup = Menu("shopMenu", out Transform shopContents);
        MenuGroup confirmMenu = Menu("purchaseConfirm", out Transform confirmContents);
        MenuGroup statsMenu = Menu("statsMenu", out Transform statsContents);
        MenuGroup roomsMenu = Menu("visitedRoomsMenu", out Transform roomsContents, "VisitedRooms");
        MenuGroup roomDetailMenu = Menu("visitedRoomDetail", out Transform roomDetailContents, "VisitedRoomDetail");
        MenuGroup rateMeGroup = Menu("rateMeMenu", out Transform rateMeContents);

        // HUD.
        Transform hud = Obj("HUD", canvas).transform;
        Rewards rewards = Add<Rewards>("Rewards", hud, "Rewards");
        rewards.chestMenu = chestsMenuGroup;
        rewards.infoMessage = info;
        // menuStats lives in the main menu's contents, so the three menu texts show only together
        // with that menu.
        GameObject menuStats = Obj("menuStats", mainContents);
        rewards.goldMenuText = Add<Text>("goldMenuText", menuStats.transform);
        rewards.gemsMenuText = Add<Text>("gemsMenuText", menuStats.transform);
        rewards.powerMenuText = Add<Text>("powerMenuText", menuStats.transform);
        // Fill runs after the hand-set fields and creates only what is still null. The three menu
        // texts therefore stay under menuStats, while Rewards' other unset UI fields go to the
        // HUD.
        Fill(rewards, hud);
        NextRoomArrows arrows = Add<NextRoomArrows>("arrowsMenu", hud);
        arrows.gameObject.SetActive(false);
        gameManager.arrowsMenu = arrows.gameObject;
        Fill(gameManager, hud);
        // The left, right and up exits call EnterNextRoom with 1, 2 and 3. The arrows menu is
        // already inactive, so none of them can be tapped at the start.
        arrows.arrowLeft = Btn("arrowLeft", arrows.transform, () => gameManager.EnterNextRoom(1)).gameObject;
        arrows.arrowRight = Btn("arrowRight", arrows.transform, () => gameManager.EnterNextRoom(2)).gameObject;
        arrows.arrowUp = Btn("arrowUp", arrows.transform, () => gameManager.EnterNextRoom(3)).gameObject;
        // bossWarning is not set by hand, so it comes from the Fill just above and is switched off
        // at once. Player is given the same object further down.
        gameManager.bossWarning.gameObject.SetActive(false);
        Label("bossText", gameManager.bossWarning.transform, "The boss is near!");
        TouchManager touch = Add<TouchManager>("TouchManager", hud, "TouchManager");
        touch.waitForTouchButton = Btn("waitForTouchButton", touch.transform, touch.WaitForTouchToPlay).gameObject;
        touch.waitForTouchButton.SetActive(false);
        InGameStats inGameStats = Add<InGameStats>("inGameStats", hud);
        Fill(inGameStats, inGameStats.transform);
        // The toggle's new value is ignored, so every change, including a flip from Program's tap,
        // calls AutoTapToggle.
        inGameStats.autoTapToggle.onValueChanged.AddListener(on => inGameStats.AutoTapToggle());
        // Fill gave this GameObject a Text showing its field name, and that text is replaced here
        // with a readable one.
        inGameStats.doubleTapSpeedText.GetComponent<Text>().text = "Double auto-tap speed";
        inGameStats.gameObject.SetActive(false);
        gameManager.inGameStats = inGameStats;
        // The quest info panel starts inactive, with its questState text inside it.
        quests.questInfoMenu = Obj("questInfoMenu", hud, false);
        quests.questState = Add<Text>("questState", quests.questInfoMenu.transform);

        // The player with its race prefabs.
        Player player = Add<Player>("Player", canvas, "Player");
        player.gameObject.AddComponent<Move>();
        // Attack sits on the player object beside Move and is handed the finish menu it shows
        // after a boss kill.
        Attack attack = player.gameObject.AddComponent<Attack>();
        attack.dungeonFinishMenu = finishMenu;
        player.playerPrefabs = new GameObject[3];
        string[] races = { "Elf", "Goblin", "Spider" };
        // This creates elfSprites, goblinSprites and spiderSprites under Prefabs, each with an
        // Animator child named sprite. Array position i serves race i + 1 in the selection below.
        for (int i = 0; i < races.Length; i++)
        {
            player.playerPrefabs[i] = Obj(races[i].ToLower() + "Sprites", prefabs);
            Add<Animator>("sprite", player.playerPrefabs[i].transform);
        }
        player.menuPlayerImageRoot = Obj("menuPlayerImageRoot", mainContents).transform;
        player.bossWarning = gameManager.bossWarning.gameObject;
        Fill(player, hud);

        // Intro.
        Intro intro = Add<Intro>("Intro", canvas);
        intro.fader = fader;
        Label("introText", intro.transform, "A dungeon awaits...");
        intro.trapInfoPrefab = Obj("trapInfo", prefabs);
        Add<Text>("trapName", intro.trapInfoPrefab.transform);
        Add<Text>("dodgeChance", intro.trapInfoPrefab.transform);

        // Race selection.
        Button ok = Btn("OK", raceContents, gameManager.SaveAndContinue, () => raceMenu.Hide(0f));
        ok.interactable = false;
        RectTransform highlighter = (RectTransform)Obj("highlighter", raceContents, false).transform;
        for (int i = 0; i < races.Length; i++)
        {
            // race is copied on each pass because a lambda capturing i would see the loop's final
            // value. Elf passes 1, Goblin 2 and Spider 3.
            int race = i + 1;
            PlayerSelect select = null;
            // select is declared null first so the lambda can refer to it, and it holds the new
            // PlayerSelect before any tap can run.
            select = Btn(races[i], raceContents, () => select.SelectPlayer(race)).gameObject.AddComponent<PlayerSelect>();
            select.highlighter = highlighter;
            select.okButton = ok;
            select.transform.localPosition = new Vector3(-100f + 100f * i, 0f, 0f);
        }
        Label("chooseRace", raceContents, "Choose your race");

        // Main menu.
        MainMenu mainMenu = mainMenuGroup.gameObject.AddComponent<MainMenu>();
        mainMenu.inGameStats = inGameStats;
        mainMenu.menuStats = menuStats;
        mainMenu.chestsMenu = chestsMenuGroup;
        mainMenu.dungeonSelect = dungeonSelectGroup;
        mainMenu.mainMenu = mainMenuGroup;
        gameManager.mainMenu = mainMenuGroup;
        gameManager.playerRaceSelection = raceMenu;
        gameManager.resultsMenu = resultsGroup;
        mainMenu.exploreButton = Btn("Explore", mainContents, mainMenu.StartGame);
        Btn("Shop", mainContents, () => shopGroup.Show(0f));
        Btn("VisitedRooms", mainContents, () => roomsMenu.Show(0f));
        Btn("Stats", mainContents, () => statsMenu.Show(0f));
        Btn("Quit", mainContents, () => Helpers.quitManager.GoQuitGame());
        Btn("Facebook", mainContents, mainMenu.OpenFacebook);
        Btn("Twitter", mainContents, mainMenu.OpenTwitter);
        Btn("GooglePlay", mainContents, mainMenu.OpenGP);
        // audioButton is created by hand, so Fill leaves it alone. Fill(audio) then supplies
        // sprite fields such as soundsOnImage before both icons are set to their "on" sprites.
        mainMenu.audioButton = Obj("audioButton", mainContents);
        Fill(mainMenu, mainContents);
        audio.soundsIcon = Add<Image>("soundsIcon", Btn("Sounds", mainMenu.audioButton.transform, audio.ToggleSounds).transform);
        audio.musicIcon = Add<Image>("musicIcon", Btn("Music", mainMenu.audioButton.transform, audio.ToggleMusic).transform);
        Fill(audio, audio.transform);
        audio.soundsIcon.sprite = audio.soundsOnImage;
        audio.musicIcon.sprite = audio.musicOnImage;
        NextGameDayHoursTimeLabel clock = Add<NextGameDayHoursTimeLabel>("nextGameDay", mainContents);
        clock.text = clock.gameObject.AddComponent<Text>();
        clock.gameDayClock = true;

        // Chests menu, with the detail and the removal after an ad.
        ChestsMenu chestsMenu = chestsMenuGroup.gameObject.AddComponent<ChestsMenu>();
        // ChestsMenu starts disabled, so its Start and Update do not run until it is enabled.
        chestsMenu.enabled = false;
        chestsMenu.chestDetail = chestDetailGroup;
        chestsMenu.chestSlots = new ChestSlot[5];
        // Five slots with 1-based indexes, matching ChestSlot.Refresh's read of
        // unopenedChests[index - 1]. slot is declared before its lambda, as select is above, so
        // each button passes its own slot.
        for (int i = 0; i < 5; i++)
        {
            ChestSlot slot = null;
            slot = Btn("chestSlot" + (i + 1), chestsContents, () => chestsMenu.ShowChestDetail(slot)).gameObject.AddComponent<ChestSlot>();
            slot.index = (byte)(i + 1);
            slot.chestOpenTime = Add<Text>("chestOpenTime", slot.transform);
            slot.priceText = Add<Text>("priceText", slot.transform);
            chestsMenu.chestSlots[i] = slot;
        }
        chestDetailGroup.gameObject.AddComponent<ChestDetail>().chestMenu = chestsMenu;
        chestsMenu.openButton = Btn("openButton", detailContents, chestsMenu.OpenChest).gameObject;
        chestsMenu.closeButton = Btn("closeButton", detailContents, () => chestDetailGroup.Hide(0f)).gameObject;
        Btn("closeChestDetail", detailContents, () => chestDetailGroup.Hide(0f));
        // Removing a chest takes two taps: adButtonDetail opens chestRemove, whose confirm button
        // calls DumpChest and then hides it. keepChest only hides it.
        chestsMenu.adButtonDetail = Btn("adButtonDetail", detailContents, () => chestRemoveGroup.Show(0f));
        chestsMenu.adButtonConfirm = Btn("adButtonConfirm", removeContents, chestsMenu.DumpChest, () => chestRemoveGroup.Hide(0f));
        Btn("keepChest", removeContents, () => chestRemoveGroup.Hide(0f));
        Label("removeQuestion", removeContents, "Watch an ad to remove this chest?");
        chestsMenu.priceInfo = Obj("priceInfo", detailContents);
        chestsMenu.priceText = Add<Text>("priceText", chestsMenu.priceInfo.transform);
        chestsMenu.openRewardGold = Add<Animation>("openRewardGold", detailContents);
        chestsMenu.goldAmount = Add<Text>("goldAmount", chestsMenu.openRewardGold.transform);
        chestsMenu.openRewardGems = Add<Animation>("openRewardGems", detailContents);
        chestsMenu.gemsAmount = Add<Text>("gemsAmount", chestsMenu.openRewardGems.transform);
        chestsMenu.openRewardPower = Add<Animation>("openRewardPower", detailContents);
        chestsMenu.powerAmount = Add<Text>("powerAmount", chestsMenu.openRewardPower.transform);
        Fill(chestsMenu, detailContents);
        // openForFreeText was created as a Text by the Fill just above.
        chestsMenu.openForFreeText.text = "Open for free";

        // Dungeon selection.
        DungeonSelect dungeonSelect = dungeonSelectGroup.gameObject.AddComponent<DungeonSelect>();
        dungeonSelect.root = Obj("root", dungeonContents).transform;
        for (int i = 1; i <= 3; i++)
        {
            int n = i;
            // Each button calls StartDungeon(n), then DisableButtons, then hides the menu. Dungeon
            // 1 is labelled Easy, and 2 and 3 Hard.
            Button b = Btn("Dungeon" + n, dungeonSelect.root, () => mainMenu.StartDungeon(n), dungeonSelect.DisableButtons, () => dungeonSelectGroup.Hide(0f));
            Label("title", b.transform, "Dungeon " + n);
            Label("level", b.transform, n == 1 ? "Easy" : "Hard");
        }
        Btn("Back", dungeonContents, () => dungeonSelectGroup.Hide(0f));

        // Results after death.
        Results results = resultsGroup.gameObject.AddComponent<Results>();
        results.resultsMenu = resultsGroup;
        // There are two buttons each for reviving with gems and for reviving with an ad. The gems
        // text is a child of the first gems button only.
        results.reviveForGemsButton1 = Btn("reviveForGemsButton1", resultsContents, results.ReviveForGems);
        results.reviveForGemsButton2 = Btn("reviveForGemsButton2", resultsContents, results.ReviveForGems);
        results.reviveForGemsText = Add<Text>("reviveForGemsText", results.reviveForGemsButton1.transform);
        results.reviveForAdButton1 = Btn("reviveForAdButton1", resultsContents, results.ReviveForAd);
        results.reviveForAdButton2 = Btn("reviveForAdButton2", resultsContents, results.ReviveForAd);
        results.reviveButton = Btn("Replay", resultsContents, results.ReplayGame);
        Btn("Menu", resultsContents, () => resultsGroup.Hide(0f), () => mainMenuGroup.Show(0f));
        Fill(results, resultsContents);
        // notEnoughGems and adNotAvailable are GameObjects created by Fill, given readable texts
        // here.
        results.notEnoughGems.GetComponent<Text>().text = "Not enough gems";
        results.adNotAvailable.GetComponent<Text>().text = "Ad not available";
        Label("defeat", resultsContents, Translations.defeat);

        // Trap room.
        trapRooms.trapMenu = trapMenu;
        trapRooms.mainMenu = mainMenuGroup;
        trapRooms.resultsMenu = resultsGroup;
        trapRooms.windowTransform = (RectTransform)trapContents;
        trapRooms.infoText = Add<Text>("infoText", trapContents);
        // trapOK runs LeaveTrapRoom and is the trap menu's only button.
        Btn("trapOK", trapContents, trapRooms.LeaveTrapRoom);

        // Special rooms and quests.
        encounters.specialEncountersMenu = specialMenu;
        encounters.specialEncountersDialog = dialogMenu;
        encounters.windowTransform = (RectTransform)specialContents;
        encounters.specialEncounterText = Add<Text>("specialEncounterText", specialContents);
        encounters.OkButton = Btn("OkButton", specialContents, encounters.LeaveSpecialEncounter).gameObject;
        encounters.closeMenuButtonIcon = Add<Image>("closeMenuButtonIcon", encounters.OkButton.transform);
        encounters.YesButton = Btn("YesButton", specialContents, encounters.BuyItem).gameObject;
        encounters.NoButton = Btn("NoButton", specialContents, encounters.DontBuyItem).gameObject;
        encounters.AdButton = Btn("AdButton", specialContents, encounters.BuyItemWithAd).gameObject;
        encounters.specialEncounterIcon = Add<Image>("specialEncounterIcon", specialContents);
        encounters.optionButtons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            int n = i + 1;
            // The four option buttons each get an icon and a text. n copies the loop value, so
            // option k calls SelectedOption(k), which lines up with the hermit's four answers.
            encounters.optionButtons[i] = Btn("option" + n, dialogContents, () => encounters.SelectedOption(n)).gameObject;
            Add<Image>("icon", encounters.optionButtons[i].transform);
            Add<Text>("optionText", encounters.optionButtons[i].transform);
        }
        encounters.dialogOkButton = Btn("dialogOkButton", dialogContents, encounters.HideSpecialEncounterQuestions).gameObject;
        // deathButton hides the dialog first and then shows the results menu.
        encounters.deathButton = Btn("deathButton", dialogContents, () => dialogMenu.Hide(0f), () => resultsGroup.Show(0f)).gameObject;
        Fill(encounters, dialogContents);
        quests.questResults = questMenu;
        quests.showArrowsButton = Btn("showArrowsButton", questContents, () => questMenu.Hide(0f)).gameObject;
        // Both quest result buttons hide the quest menu, and nextRoomButton then also calls
        // ShownextRoomArrows.
        quests.nextRoomButton = Btn("nextRoomButton", questContents, () => questMenu.Hide(0f), gameManager.ShownextRoomArrows).gameObject;
        quests.questResultsText = Add<Text>("questResultsText", questContents);

        // Dungeon finish.
        DungeonFinish finish = finishMenu.gameObject.AddComponent<DungeonFinish>();
        Fill(finish, finishContents);
        finish.sparklesEffect.GetComponent<Text>().text = "*** sparkles ***";
        // finishOK hides the finish menu and returns to the main menu. Attack shows this menu
        // after a boss kill.
        Btn("finishOK", finishContents, () => finishMenu.Hide(0f), () => mainMenuGroup.Show(0f));

        // Shop, with the store's products.
        Shop shop = Add<Shop>("Shop", canvas, "Shop");
        Purchaser purchaser = shop.gameObject.AddComponent<Purchaser>();
        shop.gameObject.AddComponent<DemoInventory>();
        shop.infoMessage = info;
        shop.purchaseConfirm = confirmMenu;
        shop.purchaseConfirmtext = Add<Text>("purchaseConfirmtext", confirmContents);
        // Yes calls Shop.BuyItem and then hides the confirmation, while No only hides it.
        Btn("Yes", confirmContents, shop.BuyItem, () => confirmMenu.Hide(0f));
        Btn("No", confirmContents, () => confirmMenu.Hide(0f));
        Fill(shop, shop.transform);
        ShopMenu shopMenu = shopGroup.gameObject.AddComponent<ShopMenu>();
        shop.shopMenu = shopMenu;
        shopMenu.doubleGoldButton1 = Btn("doubleGoldButton1", shopContents, purchaser.BuyInAp04);
        shopMenu.doubleGoldButton2 = Btn("doubleGoldButton2", shopContents, purchaser.BuyInAp04);
        shopMenu.doubleAutoTapButton1 = Btn("doubleAutoTapButton1", shopContents, purchaser.BuyInAp05);
        shopMenu.doubleAutoTapButton2 = Btn("doubleAutoTapButton2", shopContents, purchaser.BuyInAp05);
        // The in-game offers open Shop.PurchaseConfirm with their slot. Prices are in the given
        // currency, for example 50 gold for 5 power or 10 gems for 20 power.
        ShopSlot(shopContents, shop, "buyPower", GoodsForPurchase.power, 5, 50, ShopCurrency.gold);
        ShopSlot(shopContents, shop, "buyPowerForGems", GoodsForPurchase.power, 20, 10, ShopCurrency.gems);
        ShopSlot(shopContents, shop, "buyGold", GoodsForPurchase.gold, 100, 5, ShopCurrency.gems);
        ShopSlot(shopContents, shop, "buyGems", GoodsForPurchase.gems, 5, 200, ShopCurrency.gold);
        // The chest offer's chest is set after the helper returns, on the same slot its button
        // confirms.
        ShopSlot(shopContents, shop, "buyChest", GoodsForPurchase.chest, 1, 10, ShopCurrency.gems).chest = chests.woodenChest;
        // The three gem packs pass a purchaser method, which replaces the confirmation, and they
        // are the only slots listed in inApShopSlots.
        shopMenu.inApShopSlots = new[]
        {
            ShopSlot(shopContents, shop, "gemPack1", GoodsForPurchase.gems, 360, 1, ShopCurrency.realMoney, purchaser.BuyInAp01),
            ShopSlot(shopContents, shop, "gemPack2", GoodsForPurchase.gems, 2000, 5, ShopCurrency.realMoney, purchaser.BuyInAp02),
            ShopSlot(shopContents, shop, "gemPack3", GoodsForPurchase.gems, 10000, 20, ShopCurrency.realMoney, purchaser.BuyInAp03),
        };
        shopMenu.saleInfo = Obj("saleInfo", shopContents);
        shopMenu.saleInfoText = Label("saleInfoText", shopMenu.saleInfo.transform, "Sale!");
        Fill(shopMenu, shopContents);
        // Closing the shop also refreshes the chests menu.
        Btn("closeShop", shopContents, () => shopGroup.Hide(0f), chestsMenu.Refresh);

        // Stats, visited rooms and rate me.
        StatsScreen stats = statsMenu.gameObject.AddComponent<StatsScreen>();
        // One trapsParent object under the stats contents is shared by the stats screen and the
        // intro through a chained assignment.
        stats.trapsParent = intro.trapsParent = Obj("trapsParent", statsContents).transform;
        Fill(stats, statsContents);
        // codeText gets a fixed text and then starts hidden.
        stats.codeText.GetComponent<Text>().text = "Code: 7355";
        stats.codeText.SetActive(false);
        Btn("closeStats", statsContents, () => statsMenu.Hide(0f));

        VisitedRooms visited = roomsMenu.gameObject.AddComponent<VisitedRooms>();
        visited.roomsParent = Obj("roomsParent", roomsContents).transform;
        visited.roomPrefab = Obj("room", prefabs);
        // The room prefab under Prefabs gets a VisitedRoom and a Button whose click calls that
        // VisitedRoom's ShowRoomDetail. VisitedRooms.GenerateRooms instantiates it once per room.
        VisitedRoom room = visited.roomPrefab.AddComponent<VisitedRoom>();
        visited.roomPrefab.AddComponent<Button>().onClick.AddListener(room.ShowRoomDetail);
        // Eight image children in this order put newMark at child 7, the index
        // VisitedRooms.ShowingMenu switches, and the NEW label goes under it.
        string[] roomParts = { "background", "image", "frame", "label", "unlockedImage", "hiddenImage", "lock", "newMark" };
        foreach (string part in roomParts)
            Add<Image>(part, visited.roomPrefab.transform).sprite = new Sprite { name = part };
        Label("new", visited.roomPrefab.transform.GetChild(7), "NEW");
        // Closing the visited rooms also calls MainMenu.ShowNotification.
        Btn("closeVisitedRooms", roomsContents, () => roomsMenu.Hide(0f), mainMenu.ShowNotification);
        Fill(roomDetailMenu.gameObject.AddComponent<VisitedRoomDetail>(), roomDetailContents);
        Btn("closeRoomDetail", roomDetailContents, () => roomDetailMenu.Hide(0f));

        RateMeManager rateMe = Add<RateMeManager>("RateMe", null, "RateMe");
        rateMe.rateMeMenu = rateMeGroup;
        Label("rateMeText", rateMeContents, "Do you like the game? Rate it!");
        Btn("Rate", rateMeContents, rateMe.RateMeTapped);
        Btn("Later", rateMeContents, () => rateMeGroup.Hide(0f));

        // A cheat panel with Rewards' cheat methods.
        Transform cheats = Obj("Cheats", canvas).transform;
        // The cheat panel is an active child of the canvas, so its buttons are always on the tap
        // list. They give 1000 gold, 100 gems or 1000 power, and also run the trap, unlock and
        // reset actions.
        Btn("cheatGold", cheats, () => rewards.RewardGoldCheat(1000));
        Btn("cheatGems", cheats, () => rewards.RewardGemsCheat(100));
        Btn("cheatPower", cheats, () => rewards.RewardPowerCheat(1000));
        Btn("cheatTraps", cheats, rewards.RewardTrapsCheat);
        Btn("cheatUnlockDungeons", cheats, rewards.RewardUnlockRooms);
        Btn("cheatUnlockVisitedRooms", cheats, rewards.RewardUnlockVisitedRooms);
        Btn("resetValuables", cheats, rewards.ResetValuables);
    }

    // Building blocks.
    static GameObject Obj(string name, Transform parent, bool active = true, string tag = null)
    {
        // A null parent means the canvas. The tag is set before parenting, and the active state is
        // set last.
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.transform.SetParent(parent ?? canvas);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Creates a named, active object and adds one component of type T to it.
    /// </summary>
    static T Add<T>(string name, Transform parent, string tag = null) where T : Component, new()
    {
        return Obj(name, parent, true, tag).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Listeners are added in argument order and run in that order, so Btn(name, p, A, B) runs A,
    /// then B. With no actions, the button does nothing on its own.
    /// </summary>
    static Button Btn(string name, Transform parent, params UnityAction[] actions)
    {
        Button b = Add<Button>(name, parent);
        foreach (UnityAction a in actions) b.onClick.AddListener(a);
        return b;
    }

    // A menu: MenuGroup, MenuEffectScale and the fader image, with its contents as child 0.
    static MenuGroup Menu(string name, out Transform contents, string tag = null)
    {
        MenuGroup menu = Add<MenuGroup>(name, canvas, tag);
        // MenuEffectScale is added disabled with speed 5, and the fader RawImage is added disabled
        // too.
        menu.gameObject.AddComponent<MenuEffectScale>().enabled = false;
        menu.GetComponent<MenuEffectScale>().speed = 5f;
        menu.gameObject.AddComponent<RawImage>().enabled = false;
        contents = Obj("contents", menu.transform, false).transform;
        return menu;
    }

    // The serialized UI references a script leaves to the scene: each unset one becomes a child
    // named after the field (a GameObject gets a label with its name, one named *Button a button).
    static void Fill(Component c, Transform parent)
    {
        // DeclaredOnly limits Fill to fields declared on c's own type, not inherited ones. Any
        // field already set is skipped, so Fill must come after the hand assignments it should
        // keep.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            if (f.GetValue(c) != null) continue;
            Type t = f.FieldType;
            object value = null;
            if (t == typeof(GameObject))
            {
                // A field whose name ends in Button becomes a bare button. Any other becomes a
                // plain object with a Text showing the field name, so notEnoughGems first reads
                // "notEnoughGems".
                GameObject go = f.Name.EndsWith("Button") ? Btn(f.Name, parent).gameObject : Obj(f.Name, parent);
                if (!f.Name.EndsWith("Button")) go.AddComponent<Text>().text = f.Name;
                value = go;
            }
            else if (t == typeof(Sprite) || t == typeof(AudioClip))
            {
                // Sprites and audio clips are blank instances named after the field.
                UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t);
                o.name = f.Name;
                value = o;
            }
            else if (typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
            {
                value = Obj(f.Name, parent).AddComponent(t);
            }
            // A created AudioSource also gets a blank clip named after the field.
            if (value is AudioSource source) source.clip = new AudioClip { name = f.Name };
            if (value != null) f.SetValue(c, value);
        }
    }

    static AudioClip[] Clips(string name, int count, float length)
    {
        AudioClip[] clips = new AudioClip[count];
        // Names are 1-based, so Clips("gameMusic", 2, 40f) gives gameMusic1 and gameMusic2, each
        // 40 long.
        for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + (i + 1), length = length };
        return clips;
    }

    static InfoMessage.MessageType Message(string text)
    {
        return new InfoMessage.MessageType { text = text };
    }

    static Chest NewChest(Transform root, string name, int openTime, int index, int goldFrom, int goldTo, int gemsFrom, int gemsTo, int powerFrom, int powerTo)
    {
        Chest chest = Add<Chest>(name, root);
        chest.index = index;
        chest.chestName = name;
        chest.openTime = openTime;
        chest.chestIcon = new Sprite { name = name };
        chest.openedIcon = new Sprite { name = name + " opened" };
        // One contents entry each for gold, gems and power, in that order, with calculatedReward
        // left at 0.
        chest.contents = new[]
        {
            new Chest.ChestContents { rewardType = RewardType.gold, rewardFrom = goldFrom, rewardTo = goldTo },
            new Chest.ChestContents { rewardType = RewardType.gems, rewardFrom = gemsFrom, rewardTo = gemsTo },
            new Chest.ChestContents { rewardType = RewardType.power, rewardFrom = powerFrom, rewardTo = powerTo },
        };
        return chest;
    }

    static Enemy NewEnemy(Transform root, string name, int dropChance)
    {
        Enemy enemy = Add<Enemy>(name, root);
        // Add has already parented the new object, so childCount includes it, and the first enemy
        // under an empty root gets index 1.
        enemy.index = root.childCount;
        enemy.enemyName = name;
        enemy.enemyDesc = "A " + name.ToLower() + " lurks in the dark.";
        enemy.image = new Sprite { name = name };
        enemy.enemySound = new AudioClip { name = name };
        enemy.dropChance = dropChance;
        Label("enemyName", enemy.transform, name);
        enemy.strengthText = Add<Text>("enemyStrength", enemy.transform);
        // Enemies start inactive until Enemy.SetState(true) computes their strength and shows
        // them.
        enemy.gameObject.SetActive(false);
        return enemy;
    }

    static Trap NewTrap(Transform root, string name, string desc, float difficulty)
    {
        Trap trap = Add<Trap>(name, root);
        // The trap index uses the same 1-based child count as enemies.
        trap.index = root.childCount;
        trap.trapName = name;
        trap.trapDesc = desc;
        trap.trapDifficulty = difficulty;
        trap.image = new Sprite { name = name };
        return trap;
    }

    static SpecialEncounter NewEncounter(Transform root, string name, SpecialEncounterType type, string description)
    {
        SpecialEncounter e = Add<SpecialEncounter>(name, root);
        // The same 1-based child count gives the encounters created in Build indexes 1 to 8.
        e.index = root.childCount;
        e.specialEncounterName = name;
        e.type = type;
        e.description = description;
        e.visitedRoomDesc = "You met the " + name.ToLower() + " here.";
        return e;
    }

    static SpecialEncounter.DialogOptions Option(string text, string response, AnswerOutcome outcome, RewardType reward, int from, int to, int unlocks)
    {
        return new SpecialEncounter.DialogOptions { optionText = text, responseText = response, outcome = outcome, rewardType = reward, rewardFrom = from, rewardTo = to, unlocks = unlocks };
    }

    static GameObject Layout(Transform prefabs, string name, int exits)
    {
        GameObject layout = Obj(name, prefabs);
        layout.AddComponent<DungeonLayout>().ExitsType = exits;
        return layout;
    }

    static void NewConfig(Transform root, string name, GameObject[] layouts, GameObject bossLayout, Enemy boss, Chest bossChest,
        Enemy[] enemies, Trap[] traps, SpecialEncounter[] specials)
    {
        DungeonConfig c = Add<DungeonConfig>(name, root);
        c.availableLayouts = layouts;
        c.bossLayout = bossLayout;
        c.boss = boss;
        c.bossChest = bossChest;
        // Each enemy, trap and encounter is wrapped in a new config entry with only that reference
        // set, keeping the given order.
        c.availableEnemies = Array.ConvertAll(enemies, e => new DungeonConfig.EnemyConfig { enemy = e });
        c.availableTraps = Array.ConvertAll(traps, t => new DungeonConfig.TrapsConfig { trap = t });
        c.availableSpecials = Array.ConvertAll(specials, s => new DungeonConfig.SpecialConfig { specialEncounter = s });
    }

    static ShopSlot ShopSlot(Transform parent, Shop shop, string name, GoodsForPurchase goods, int quantity, int price, ShopCurrency currency, UnityAction buy = null)
    {
        ShopSlot slot = null;
        Button b = Btn(name, parent);
        slot = b.gameObject.AddComponent<ShopSlot>();
        // The listener is added after slot is assigned and only reads it on a tap. A given buy
        // action replaces the purchase confirmation.
        b.onClick.AddListener(buy ?? (() => shop.PurchaseConfirm(slot)));
        slot.goods = goods;
        slot.quantity = quantity;
        slot.price = price;
        slot.currency = currency;
        slot.saleBanner = Label("saleBanner", b.transform, "SALE").gameObject;
        slot.saleBanner.SetActive(false);
        slot.saleText = Add<Text>("saleText", b.transform);
        // Enum names print as declared, so buyPower reads "5 power for 50 gold" and gemPack1 reads
        // "360 gems for real money".
        Label("label", b.transform, quantity + " " + goods + " for " + (currency == ShopCurrency.realMoney ? "real money" : price + " " + currency));
        return slot;
    }
}

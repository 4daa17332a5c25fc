using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{//_______________________________________________________________________________________
  public MenuGroup resultsMenu;
  public MenuGroup mainMenu;
  public MenuGroup playerRaceSelection;

  public Text resultsText;
  public Text dungIntoText1;
  public Text dungIntoText2;
  public GameObject arrowsMenu;
  public Animation bossWarning;
  public BrivaVia.SocialPanel RPSocialPanel;


//_______________________________________________________________________________________
  public GameState gameState;

  public InGameStats inGameStats;

  // TEST MODE
  [Header("TEST MODE")]
  public bool addRandomEnemyPower = true;
//_______________________________________________________________________________________


  void Start()
  {
    // Load game file data.
    LoadSave.Load();

    // Init the game.
    if ((PlayerRace)Globals.playerStats.race == PlayerRace.none)
    {
      // A race of none marks a player with no saved character, so the race is chosen before the
      // main menu. LoadSave.Load has to run first.
      Globals.InitNewPlayer();

      Helpers.fader.GoBoth(0f, 0.5f, 0f);
      Helpers.audioManager.PlayMusic();
      playerRaceSelection.Show(1f);
    }
    else
    {
      InitGame();
    }
  }

  public void SaveAndContinue()
  {
    LoadSave.Save();
    InitGame();
  }

  public void InitGame(float delay = 0.6f)
  {
    Globals.CheckVariables();

    // Init player.
    Helpers.player.Init();

    // Refresh rewards.
    Helpers.rewards.Refresh();

    // Init audio manager.
    Helpers.audioManager.Init();

    // In game stats.
    inGameStats.Init();

    // Activate main menu.
    mainMenu.Show(delay);    
    // Waits the menu delay plus 0.2 seconds, so the social panel check runs after the main menu
    // was asked to show.
    StartCoroutine(CheckRPDataCoRoutine(delay));
  }

  IEnumerator CheckRPDataCoRoutine(float delay)
  {
    // Wait for a while (some sort of synchronization).
    yield return new WaitForSeconds(delay + 0.2f);

    // Check social panel data.
    RPSocialPanel.CheckRPData();
  }

  public void StartGame(int dungeonNumber)
  {
    Helpers.questManager.ResetQuests();
    Globals.actualDungeon = dungeonNumber;

    Helpers.fader.GoBoth(0f, 0.5f, 0f);
    StartCoroutine(StartGameCoroutine(0.52f));
  }

  IEnumerator StartGameCoroutine(float delay)
  {
    // Compute variables for the game.
    Globals.ResetVariablesForGame();

    // Must run before CurrentConfig is read. A dungeon number of 0 or less leaves CurrentConfig
    // null, and the next line throws.
    Helpers.configManager.SetActiveConfig(Globals.actualDungeon);
    Globals.actualMaxRoomsInDungeon = Helpers.configManager.CurrentConfig.maxRoomsCount;

    // Wait for a while.
    yield return new WaitForSeconds(delay);

    // Player objects sequence.
    Helpers.player.StartGame();

    // Next room.
    StartNewRoom();
  }

  /// <summary>
  /// Called for the first room and, through Move.Go, each time the player reaches the next one.
  /// actualRoom is incremented first, so room 1 skips the boss and type rolls and is always an
  /// enemy room.
  /// </summary>
  public void StartNewRoom()
  {
    // Increase room counter (we assume we are entering some next room if this function is reached).
    Globals.actualRoom++;

    // Enemy is the default room type.
    Globals.actualRoomType = RoomType.enemy;
    
    // Update texts on the screen.
    RefreshRoomDungInfo();

    // If we are really entering an another room (we were not called from StartGame - start of the first room.)
    if (Globals.actualRoom > 1)
    {
      // Think about the boss.
      bool enteringBossRoom = Calculations.EnteringBoosRoom(Globals.actualRoom, Helpers.configManager.CurrentConfig.maxRoomsCount);
      
      if (enteringBossRoom == true)
      {
        Globals.actualRoomType = RoomType.boss;
        
        // Show boss warning on the screen.
        bossWarning.gameObject.SetActive(true);
        bossWarning.Rewind();
        bossWarning.Play();
        StartCoroutine(HideBossWarning());
      }
      // Decide room type.
      else
      {
        // Room type is a weighted pick. With weights 100, 100 and 100, a dice of 0-99 gives an
        // enemy room, 100-199 a trap and 200-299 a special encounter.
        int weightsSum = Helpers.configManager.CurrentConfig.enemyRoomWeight +
                         Helpers.configManager.CurrentConfig.trapRoomWeight  +
                         Helpers.configManager.CurrentConfig.specialEncounterWeight;
        int dice = Random.Range(0, weightsSum);

        if (dice < Helpers.configManager.CurrentConfig.enemyRoomWeight)
        { 
          Globals.actualRoomType = RoomType.enemy;
        }
        else if (dice < Helpers.configManager.CurrentConfig.enemyRoomWeight + Helpers.configManager.CurrentConfig.trapRoomWeight)
        {
          Globals.actualRoomType = RoomType.trap;
        }
        else
        {
          Globals.actualRoomType = RoomType.special;
        }        
      }
    }
    
    // Init room according to its room type.
    switch (Globals.actualRoomType)
    {
    //~~~~~~~~~~~~~~~~~~~~~~~~~
    case RoomType.enemy:
      Helpers.configManager.SetActiveLayout();
      Helpers.configManager.InitNewRoom();
      
      // When EvaluateQuest returns true, the player is only placed at the start position instead
      // of going through InitInTheRoom.
      if (!Helpers.questManager.EvaluateQuest(null))
      {
        Helpers.player.InitInTheRoom();
      }
      else
      {
        Helpers.player.SetInitPosition();
      }
      break;
    //~~~~~~~~~~~~~~~~~~~~~~~~~
    case RoomType.boss:
      Helpers.configManager.SetActiveLayout();
      Helpers.configManager.InitNewRoom();
      Helpers.player.InitInTheRoom();
      break;
    //~~~~~~~~~~~~~~~~~~~~~~~~~
    case RoomType.trap:
      Helpers.configManager.SetActiveLayout();
      Helpers.configManager.InitTrapRoom();
      Helpers.trapRoomsManager.EnterTrapRoom();
      break;
    //~~~~~~~~~~~~~~~~~~~~~~~~~
    case RoomType.special:
      Helpers.configManager.SetActiveLayout();
      Helpers.configManager.InitSpecialEncounter();
      Helpers.specialEncounterManager.EnterSpecialEncounter();
      break;
    }
  }

  public void EnterNextRoom(int direction)
  {
    if (arrowsMenu.activeSelf)
    {
      arrowsMenu.GetComponent<NextRoomArrows>().HideArrows();
    }

    // Compute new x and y position for the player (will we be as one room forward with same 'y' position).
    Vector3 position = Helpers.player.transform.position;
    // 1 is west, 2 east and 3 north. Any other value leaves the position unchanged but still
    // starts the next room.
    switch (direction)
    {
    case 1:
      position.x -= 2f; // Move to west.
      break;
    case 2:
      position.x += 2f; // Move to east.
      break;
    case 3:
      position.y += 2f; // Move up (north).
      break;
    }

    // StartNewRoom runs as the callback once the walk ends, so the room counter advances only
    // after the move.
    Helpers.player.gameObject.GetComponent<Move>().Go(position, Helpers.player.walkSpeed, StartNewRoom);
    Helpers.fader.GoBoth(0f, 0.15f, 0.35f);
  }
  
  public void ShownextRoomArrows()
  {
    arrowsMenu.GetComponent<NextRoomArrows>().ShowArrows(Helpers.configManager.CurrentLayout);
  }

  // Texts.
  protected void RefreshRoomDungInfo()
  {
    // The rich-text color tags make only the label white.
    dungIntoText1.text = "<color=#FFFFFF>Dungeon: </color>" + Helpers.NumberToString(Globals.actualDungeon);
    dungIntoText2.text = "<color=#FFFFFF>Room: </color>" + Helpers.NumberToString(Globals.actualRoom);
  }

  /// <summary>
  /// Polls every frame until the animation stops, then hides the warning.
  /// </summary>
  IEnumerator HideBossWarning()
  {
    // Wait for animation end.
    while (bossWarning.isPlaying == true)
    {
      // Wait for next frame.
      yield return null;
    }

    // Disable boss warning gameObject.
    bossWarning.gameObject.SetActive(false);
  }
}

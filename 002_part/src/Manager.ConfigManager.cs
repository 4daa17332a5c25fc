using UnityEngine;


public class ConfigManager : MonoBehaviour
{//_______________________________________________________________________________________
  public Transform layoutsRoot;
  public Transform configsRoot;
  public Transform enemyDrops;
  public Chest defaultChest;
  public Decorations decorationsScript;

//_______________________________________________________________________________________
  DungeonConfig _currentConfig;
  DungeonLayout _currentLayout;
  Enemy _currentEnemy;
//_______________________________________________________________________________________



  // Properties.
  public DungeonConfig CurrentConfig
  {
    get { return _currentConfig; }
    set { _currentConfig = value; }
  }
  public DungeonLayout CurrentLayout
  {
    get { return _currentLayout; }
    set { _currentLayout = value; }
  }
  public Enemy currentEnemy
  {
    get { return _currentEnemy; }
    set { _currentEnemy = value; }
  }



  /// <summary>
  /// Dungeon numbers are 1-based and wrap over the configs. With 5 configs, dungeon 7 uses (6 % 5)
  /// + 1 = 2. A number of zero or less clears both the config and the layout.
  /// </summary>
  public void SetActiveConfig(int dungeonNo)
  {
    // It's not the intro layout.
    if (dungeonNo > 0)
    {
      int configIndex = dungeonNo;
      // Numbers up to the config count map directly, so dungeon 5 of 5 stays 5 rather than
      // wrapping.
      if (configIndex > configsRoot.childCount)
      {
        configIndex = (configIndex - 1) % configsRoot.childCount + 1;
      }

      CurrentConfig = configsRoot.GetChild(configIndex-1).gameObject.GetComponent<DungeonConfig>();
    }
    // Otherwise remove current layout.
    else
    {
      if (CurrentLayout != null)
      {
        SetLayoutState(CurrentLayout.gameObject, false);
      }

      CurrentConfig = null;
    }
  }

  /// <summary>
  /// Layouts are instantiated once and reused. An earlier instance of the chosen prefab is found by
  /// name under layoutsRoot.
  /// </summary>
  public void SetActiveLayout()
  {
    // Deactivate the layout from previous room.
    if (CurrentLayout != null)
    {
      SetLayoutState(CurrentLayout.gameObject, false);
    }

    GameObject newLayout = null;
    if (CurrentConfig != null)
    {
      // Find layout from CurrentConfig corresponding to the actual room type.
      int layoutsCount = CurrentConfig.availableLayouts.Length;
      GameObject _layout = null;
      if (Globals.actualRoomType == RoomType.boss)
      {
        _layout = CurrentConfig.bossLayout;
      }
      else
      {
        // Each non-boss room rolls a layout at random, so the same layout can repeat.
        // availableLayouts must not be empty.
        _layout = CurrentConfig.availableLayouts[Random.Range(0, layoutsCount)];
      }
      
      // Find out if we actually instantiated this layout in the past.
      bool isNotInstantiated = false;
      // The flag turns true on the first match, which ends the loop.
      for (int i = 0; ((!isNotInstantiated) && (i < layoutsRoot.childCount)); i++)
      {
        // Instantiate names copies with a "(Clone)" suffix. Renaming instances under layoutsRoot
        // stops them being reused and produces duplicates.
        if (_layout.name + "(Clone)" == layoutsRoot.GetChild(i).gameObject.name)
        {
          newLayout = layoutsRoot.GetChild(i).gameObject;
          isNotInstantiated = true;
        }
      }

      // Not instantiated.
      if (!isNotInstantiated)
      {
        // Instantiate layout.
        newLayout = Object.Instantiate(_layout);
        // Set is as a child to our full-screen background (be aware of skews).
        newLayout.transform.SetParent(layoutsRoot);
      }
    }

    // Set new layout.
    if (newLayout != null)
    {
      SetLayoutState(newLayout, true);
    }
  }

  /// <summary>
  /// Deactivating clears CurrentLayout whatever layout is passed, and a null layout still hides the
  /// decorations.
  /// </summary>
  protected void SetLayoutState(GameObject layout, bool state)
  {
    // Deactivate.
    if (state == false)
    {
      CurrentLayout = null;
      
      // Decorations
      decorationsScript.HideDecorations();
    }
    // Activate.
    else
    {
      CurrentLayout = layout.GetComponent<DungeonLayout>();
      
      // Decorations.
      decorationsScript.ShowDecoration();
    }

    // Deal with GameObject state.
    if ( (layout != null) && (layout.activeSelf != state) )
    {
      layout.SetActive(state);
    }
  }

  /// <summary>
  /// A boss room with no boss set falls back to the weighted pick.
  /// </summary>
  public void SetActiveEnemy()
  {
    if (CurrentConfig != null)
    {
      // Deactivate previous one if needed.
      if (currentEnemy != null)
      {
        currentEnemy.SetState(false);
      }

      // Boss room.
      if ( (Globals.actualRoomType == RoomType.boss) && (CurrentConfig.boss != null) )
      {
        currentEnemy = CurrentConfig.boss;
      }
      else
      { 
        // Find the enemy.
        int dice = Random.Range(0, CurrentConfig.enemiesWeightsSum);
        // Cumulative weights. With 100, 50 and 50 (sum 200), a dice of 120 passes 100 and stops at
        // 150, picking the second enemy. If nothing is picked, currentEnemy keeps its previous
        // value.
        int range = 0;
        for (int i = 0; i < CurrentConfig.availableEnemies.Length; i++)
        {
          range += CurrentConfig.availableEnemies[i].weight;
          
          if (range > dice)
          {
            currentEnemy = CurrentConfig.availableEnemies[i].enemy;
            break;
          }
        }
      }

      // Play an enemy sound.
      if (currentEnemy != null)
      {
        Helpers.audioManager.PlayEnemySound(currentEnemy.enemySound);

        // Activate the enemy.
        currentEnemy.SetState(true);
      }
    }
  }

  /// <summary>
  /// enemyDrops must have at least two children, and both are hidden when a room starts.
  /// </summary>
  public void InitNewRoom()
  {
    // Set an enemy.
    SetActiveEnemy();

    // Deactivate drop objects.
    enemyDrops.GetChild(0).gameObject.SetActive(false);
    enemyDrops.GetChild(1).gameObject.SetActive(false);

    // Update enemy info.
    if (currentEnemy != null)
    {
      // Enemy index is 1-based here, so an index of 0 would be out of range.
      Globals.playerStats.visitedEnemies[currentEnemy.index - 1] = 2;
    }
  }

  /// <summary>
  /// The enemy is not re-picked for trap rooms. The current one, if any, is reused.
  /// </summary>
  public void InitTrapRoom()
  {
    // Init enemy.
    if (currentEnemy != null)
    {
      currentEnemy.InitInTheTrapRoom();
    }

    // Init player.
    Helpers.player.InitInTheTrapRoom();

    // Deactivate drop objects.
    enemyDrops.GetChild(0).gameObject.SetActive(false);
    enemyDrops.GetChild(1).gameObject.SetActive(false);
  }

  public void InitSpecialEncounter()
  {
    // Init enemy.
    if (currentEnemy != null)
    {
      currentEnemy.InitInTheSpecialEncounter();
    }

    // Init player.
    Helpers.player.InitInTheSpecialEncounter();

    // Deactivate drop objects.
    enemyDrops.GetChild(0).gameObject.SetActive(false);
    enemyDrops.GetChild(1).gameObject.SetActive(false);
  }

  public void GameFinished()
  {
    // Disable player and enemy scripts.
    Helpers.player.Deactivate();
    if (currentEnemy != null)
    {
      currentEnemy.Deactivate();
    }
  }

  public void HideEnemy()
  {
    if (currentEnemy != null)
    {
      currentEnemy.Deactivate();
    }
  }
}

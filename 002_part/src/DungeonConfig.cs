/*
 * Holds one dungeon's inspector settings: room layouts, a boss layout, weighted pools of enemies,
 * traps and specials, and relative room-type weights. At Start it sums each pool's weights. A
 * picker can then draw a number below that sum and walk the pool's running total to choose an
 * entry, as ConfigManager.SetActiveEnemy does for enemies. The sums stay zero until Start has run.
 */
using UnityEngine;


public class DungeonConfig : MonoBehaviour
{
#region Definitions.
  [System.Serializable]
  public class EnemyConfig
  {
    int index;
    public Enemy enemy;
    /// <summary>
    /// Relative chance within its pool: an entry weighing 100 among weights totalling 300 is picked
    /// about one time in three.
    /// </summary>
    public int weight = 100;
  }
  [System.Serializable]
  public class TrapsConfig
  {
    int index;
    public Trap trap;
    public int weight = 100;
  }
  [System.Serializable]
  public class SpecialConfig
  {
    int index;
    public SpecialEncounter specialEncounter;
    public int weight = 100;
  }

#endregion



#region Members.
  // Layouts (room).
  public int maxRoomsCount = 15;
  public GameObject[] availableLayouts;
  // Boss room.
  public GameObject bossLayout;

  // Enemies.
  public EnemyConfig[] availableEnemies;
  int _enemiesWeightsSum;
  public int enemiesWeightsSum
  {
    get { return _enemiesWeightsSum; }
    set { _enemiesWeightsSum = value; }
  }

  // Boss.
  public Enemy boss;
  public Chest bossChest;

  // Traps.
  public TrapsConfig[] availableTraps;
  int _trapsWeightsSum;
  public int trapsWeightsSum
  {
    get { return _trapsWeightsSum; }
    set { _trapsWeightsSum = value; }
  }

  // Specials.
  public SpecialConfig[] availableSpecials;
  int _specialsWeightsSum;
  public int specialsWeightsSum
  {
    get { return _specialsWeightsSum; }
    set { _specialsWeightsSum = value; }
  }

  // Room-types weights.
  [Header("Room-types weights")]
  public int enemyRoomWeight = 100;
  public int trapRoomWeight = 100;
  public int specialEncounterWeight = 100;
#endregion



  void Start()
  {
    // Compute enemies weights sum.
    enemiesWeightsSum = 0;
    // Example: enemy weights 100, 50 and 50 give enemiesWeightsSum 200.
    for (int i = 0; i < availableEnemies.Length; i++)
    {
      enemiesWeightsSum += availableEnemies[i].weight;
    }
    
    // Compute traps weights sum.
    trapsWeightsSum = 0;
    for (int i = 0; i < availableTraps.Length; i++)
    {
      trapsWeightsSum += availableTraps[i].weight;
    }

    // Compute specials weights sum.
    specialsWeightsSum = 0;
    for (int i = 0; i < availableSpecials.Length; i++)
    {
      specialsWeightsSum += availableSpecials[i].weight;
    }
  }
}

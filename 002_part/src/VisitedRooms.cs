/*
 * Creates one grid cell per enemy, trap and special encounter from a prefab. Each cell is tagged
 * with its room type and its zero-based index within that type. When the menu shows, the save's
 * visit-state and flag arrays for each type are read to turn each cell's new mark on or off.
 */
using UnityEngine;

/// <summary>
/// Builds the visited-rooms grid: enemies, then traps, then special encounters. Child 7 of a room
/// is its "new" mark.
/// </summary>
public class VisitedRooms : MonoBehaviour
{
    public Transform roomsParent;
    public GameObject roomPrefab;

    public void GenerateRooms()
    {
        AddRooms(RoomType.enemy, Globals.numberOfEnemies);
        AddRooms(RoomType.trap, Globals.numberOfTraps);
        AddRooms(RoomType.special, Globals.numberOfSpecialEncounters);
    }

    void AddRooms(RoomType type, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject room = Instantiate(roomPrefab);
            // Names run enemy1, enemy2 and so on within each type, while visitedRoom.index stays
            // zero-based for reading the save arrays.
            room.name = type.ToString() + (i + 1);
            room.transform.SetParent(roomsParent);
            // SetParent without a second argument keeps the world transform, which can alter the
            // local scale, so the scale is set back to 1 afterwards.
            room.transform.localScale = new Vector3(1f, 1f, 1f);
            VisitedRoom visitedRoom = room.GetComponent<VisitedRoom>();
            visitedRoom.roomType = type;
            visitedRoom.index = i;
        }
    }

    /// <summary>
    /// Sent by MenuGroup.Show; the rooms are generated before the save is loaded, so the marks are
    /// set here.
    /// </summary>
    private void ShowingMenu()
    {
        PlayerStats stats = Globals.playerStats;
        // Each save array must hold at least as many entries as GenerateRooms created for its
        // type, because j comes straight from the cell.
        for (int i = 0; i < roomsParent.childCount; i++)
        {
            VisitedRoom room = roomsParent.GetChild(i).gameObject.GetComponent<VisitedRoom>();
            int j = room.index;
            bool isNew = false;
            // A room type other than these three leaves isNew false, which hides the mark.
            switch (room.roomType)
            {
                case RoomType.enemy:
                    // A room counts as new only when it is processed and its flag is still
                    // hasBeenEntered. Special encounters also count when their treasure has been
                    // looted.
                    isNew = stats.visitedEnemies[j] == (int)RoomVisitState.processed && stats.visitedEnemiesFlag[j] == (int)RoomFlags.hasBeenEntered;
                    break;
                case RoomType.trap:
                    isNew = stats.visitedTraps[j] == (int)RoomVisitState.processed && stats.visitedTrapsFlag[j] == (int)RoomFlags.hasBeenEntered;
                    break;
                case RoomType.special:
                    isNew = (stats.visitedSpecialEncounters[j] == (int)RoomVisitState.processed || stats.visitedSpecialEncounters[j] == (int)RoomVisitState.treasureLooted) &&
                            stats.visitedSpecialEncountersFlag[j] == (int)RoomFlags.hasBeenEntered;
                    break;
            }
            room.transform.GetChild(7).gameObject.SetActive(isNew);
        }
    }
}

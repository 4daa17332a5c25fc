/*
 * Drives one entry in the visited-rooms list: when tapped, it looks up the enemy, trap or special
 * encounter with the same index, picks the title, text and image from the saved visit state, and
 * passes them to VisitedRoomDetail. The first time a processed room is opened, its saved flag is
 * advanced and saved, and the child at index 7 of its list entry is deactivated. List entries are
 * indexed enemies first, then traps, then special encounters.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisitedRoom : MonoBehaviour
{
    RoomType _roomType = RoomType.enemy;
    int _index;
   

    public RoomType roomType
    {
        get
        {
            return _roomType;
        }

        set
        {
            _roomType = value;
        }
    }

    public int index
    {
        get
        {
            return _index;
        }

        set
        {
            _index = value;
        }
    }

    /// <summary>
    /// Working values for the current tap, kept as fields between calls; hidden is assigned only
    /// for special encounters, the only type for which VisitedRoomDetail reads it.
    /// </summary>
    Sprite im;
    int state;
    string title;
    string desc;
    bool hidden;

    public void ShowRoomDetail()
    {
        Helpers.audioManager.PlayTapSound();
        switch (roomType)
        {
            case RoomType.enemy:
                im = Helpers.enemies.GetChild(index).gameObject.GetComponent<Enemy>().image;
                state = Globals.playerStats.visitedEnemies[index];
                if (state == (int)RoomVisitState.processed)
                {
                    Enemy enemy = Helpers.enemies.GetChild(index).gameObject.GetComponent<Enemy>();
                    title = enemy.enemyName;
                    desc = enemy.enemyDesc;
                    // Moving the flag from hasBeenEntered to hasBeenReported and saving at once
                    // means the list child is deactivated only on the first view after entering.
                    if (Globals.playerStats.visitedEnemiesFlag[index] == (byte)RoomFlags.hasBeenEntered)
                    {
                        Globals.playerStats.visitedEnemiesFlag[index] = (byte)RoomFlags.hasBeenReported; 
                        LoadSave.Save();
                        Helpers.visitedRooms.roomsParent.GetChild(index).GetChild(7).gameObject.SetActive(false);
                    }
                }
                else
                {
                    title = "[monster]";
                    desc = "\nYou haven't discovered\nthis room yet.\n";
                }
                break;

            case RoomType.trap:
                Trap actualTrap = Helpers.traps.GetChild(index).gameObject.GetComponent<Trap>();
                im = actualTrap.image;
                state = Globals.playerStats.visitedTraps[index];
                if (state == (int)RoomVisitState.processed)
                {
                    title = actualTrap.trapName;
                    desc = actualTrap.trapDesc;
                    if (Globals.playerStats.visitedTrapsFlag[index] == (byte)RoomFlags.hasBeenEntered)
                    {
                        Globals.playerStats.visitedTrapsFlag[index] = (byte)RoomFlags.hasBeenReported;
                        LoadSave.Save();
                        // Trap entries follow all enemy entries in roomsParent: with 20 enemies,
                        // trap 3 is child 23.
                        Helpers.visitedRooms.roomsParent.GetChild(Globals.numberOfEnemies + index).GetChild(7).gameObject.SetActive(false);
                    }
                }
                else
                {
                    title = "[trap]";
                    desc = "\nYou haven't discovered\nthis room yet.\n";
                }
                break;

           case RoomType.special:
                SpecialEncounter actualSpecialEncounter = Helpers.specialEncounters.GetChild(index).gameObject.GetComponent<SpecialEncounter>();
                hidden = actualSpecialEncounter.hidden;
                im = actualSpecialEncounter.image;
                state = Globals.playerStats.visitedSpecialEncounters[index];
                // A looted treasure room counts as visited, just like a processed one.
                if (state == (int)RoomVisitState.processed || state == (int)RoomVisitState.treasureLooted)
                {
                    title = actualSpecialEncounter.specialEncounterName;
                    desc = actualSpecialEncounter.visitedRoomDesc;
                    // Here the flag uses raw 0 and 1; 0 moves to 1 and is saved once.
                    if (Globals.playerStats.visitedSpecialEncountersFlag[index] == 0)
                    {
                        Globals.playerStats.visitedSpecialEncountersFlag[index] = 1;
                        LoadSave.Save();
                        // Special entries come after enemies and traps, at offset numberOfEnemies
                        // + numberOfTraps.
                        Helpers.visitedRooms.roomsParent.GetChild(Globals.numberOfEnemies + Globals.numberOfTraps + index).GetChild(7).gameObject.SetActive(false);
                    }
                }
                else if (hidden)
                {
                    // Unvisited hidden rooms take their image from a child of this list entry,
                    // index 5 while hidden and 4 once unlocked, rather than the encounter's own
                    // image.
                    if (state == (int)RoomVisitState.hidden)
                    {
                        title = "[special encounter]";
                        desc = "\nThis room is hidden\nand must be unlocked first.\n";
                        im = this.transform.GetChild(5).gameObject.GetComponent<Image>().sprite;
                    }
                    else if (state == (int)RoomVisitState.unlocked)
                    {
                        title = "[special encounter]";
                        desc = "\nThe room was unlocked\nand awaits to be discovered.\n";
                        im = this.transform.GetChild(4).gameObject.GetComponent<Image>().sprite;
                    }
                    
                }
                else
                {
                    title = "[special encounter]";
                    desc = "\nYou haven't discovered\nthis room yet.\n";
                }
                break;
        }

        
        // state and hidden decide which background and image visibility VisitedRoomDetail uses.
        Helpers.visitedRoomDetail.ShowRoomDetail(roomType, im, state, title, desc, hidden);
    }
}

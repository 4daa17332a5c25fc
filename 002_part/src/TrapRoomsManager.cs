/*
 * Runs a trap room. It draws a weighted trap, rolls avoidance from a difficulty curve and the
 * player's earlier deaths to that trap, and on failure kills the player and raises the next
 * chance. The result window is then shown. On leaving, the player moves on to the exits if alive,
 * or to the results menu if dead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class TrapRoomsManager : MonoBehaviour
{   
    public MenuGroup trapMenu;
    public MenuGroup mainMenu;
    public MenuGroup resultsMenu;
    public Text infoText;

    public AnimationCurve trapDodgeCurve;
    public RectTransform windowTransform;

    Vector2 smallerWindowSize = new Vector2(350, 390);
    Vector2 largerWindowSize = new Vector2(360, 460);

    public void EnterTrapRoom()
    {
        Trap actualTrap = null;
        if (Helpers.configManager.CurrentConfig != null)
        {
            // The first trap whose running weight sum exceeds the draw is chosen. With weights 4
            // and 6 and sum 10, a draw of 4 passes 4 (not > 4) and picks the second trap.
            int randomNo = Random.Range(0, Helpers.configManager.CurrentConfig.trapsWeightsSum);
            int sum = 0;
            for (int i = 0; i < Helpers.configManager.CurrentConfig.availableTraps.Length; i++)
            {
                sum += Helpers.configManager.CurrentConfig.availableTraps[i].weight;
                if (sum > randomNo)
                {
                    actualTrap = Helpers.configManager.CurrentConfig.availableTraps[i].trap;
                    break;
                }
            }
        }

        // No trap could be picked, so the room is passed through with only the exit arrows.
        if (actualTrap == null)
        {
            Helpers.gameManager.ShownextRoomArrows();
            return;
        }

        // Trap death counts are read without the - 1 used for visitedTraps.
        int tmpProbability = Calculations.TrapAvoidanceProbability(trapDodgeCurve, actualTrap.trapDifficulty, Globals.playerStats.trapDeathCount[actualTrap.index]);
        bool trapAvoided = Calculations.TrapAvoided(tmpProbability);

        if (trapAvoided)
        {
            Helpers.audioManager.PlayTrapAvoidSound();
            infoText.text = "In this room you encountered <color=#FF0000>" + actualTrap.trapName + "</color> and you <color=#30882B>successfuly avoided it</color>.";
            windowTransform.sizeDelta = smallerWindowSize;
        }
        else
        {
            // The death count is raised before the chance is recomputed, so the message can show
            // both the old chance and the higher next one.
            Globals.playerStats.trapDeathCount[actualTrap.index]++;
            LoadSave.Save();
            int tmpNewProbability = Calculations.TrapAvoidanceProbability(trapDodgeCurve, actualTrap.trapDifficulty, Globals.playerStats.trapDeathCount[actualTrap.index]);
            infoText.text = "You encountered <color=#FF0000>" + actualTrap.trapName + "</color> and you <color=#FF0000>died</color>.\n\nYou had <color=#FF0000>" + Helpers.NumberToString(tmpProbability) + "%</color> chance to avoid this trap. Next time it will raise to <color=#FF0000>" + Helpers.NumberToString(tmpNewProbability) + "%</color>.";
            // Death is applied with a 0.3 second delay while the result window opens.
            Helpers.player.Die(0.3f);
            windowTransform.sizeDelta = largerWindowSize;
        }

        // The trap slot is marked for both outcomes, then saved.
        if (actualTrap != null)
            Globals.playerStats.visitedTraps[actualTrap.index - 1] = 2;
        LoadSave.Save();
        trapMenu.Show(0.6f);
    }

    /// <summary>
    /// Hides the trap window. A dead player goes to the results menu, and a living one gets the
    /// exit arrows.
    /// </summary>
    public void LeaveTrapRoom()
    {
        if (Globals.playerAlive)
        {
            trapMenu.Hide(0);
            Helpers.gameManager.ShownextRoomArrows();
        }
        else
        {
            trapMenu.Hide(0);
            resultsMenu.Show(0);
        }
    }
}

/*
 * Forwards show and hide events to the chests menu, hiding its effects or disabling and refreshing
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestDetail : MonoBehaviour
{
    public ChestsMenu chestMenu;

    private void ShowingMenu()
    {
        chestMenu.HideEffects();
    }

    private void HidingMenu()
    {
        chestMenu.enabled = false;
        chestMenu.Refresh();
    }
}

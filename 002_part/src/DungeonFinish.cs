/*
 * Writes the dungeon number and decides the boss chest reward when the finish screen shows. The
 * chest is granted only if this dungeon's bossChestsCollected entry is 0 and a chest slot is free,
 * and the entry is then set to 1 so it is not granted again. Progress is saved at the end in every
 * case.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class DungeonFinish : MonoBehaviour
{
    public Text resultText;
    public Image bossRoomRewardImage;
    public Sprite bossNoChest;
    public Text bossRoomRewardText;
    public GameObject sparklesEffect;

    private void ShowingMenu()
    {
        resultText.text = "You finished\ndungeon no. <color=#FF0000>" + Helpers.NumberToString(Globals.actualDungeon) + "</color>";

        sparklesEffect.SetActive(false);
        // With no current config the reward image and text are left as they were, but the save and
        // the sound still happen.
        if (Helpers.configManager.CurrentConfig != null)
        {
            if (Globals.playerStats.bossChestsCollected[Globals.actualDungeon] == 0)
            {
                bossRoomRewardImage.sprite = Helpers.configManager.CurrentConfig.bossChest.chestIcon;

                // -1 means no slot is free; the chest is then neither given nor marked, so
                // finishing this dungeon again can still award it.
                if (Helpers.FindEmptyChestSlots() == -1)
                {
                    bossRoomRewardText.text = "<color=#FF0000>Unfortunately there is\nno empty chest slot.</color>";
                }
                else
                {
                    Analytics.CustomEvent("Dungeon.Beaten", new Dictionary<string, object>
                    {
                        { "DungeonNumber", Globals.actualDungeon},
                    });
                    bossRoomRewardText.text = "Your reward:\n<color=#30882B>" + Helpers.configManager.CurrentConfig.bossChest.chestName + "</color>";
                    Helpers.rewards.RewardedWithChest(Helpers.configManager.CurrentConfig.bossChest, false);
                    Globals.playerStats.bossChestsCollected[Globals.actualDungeon] = 1;
                    sparklesEffect.SetActive(true);
                }
            }
            else
            {
                bossRoomRewardImage.sprite = bossNoChest;
                bossRoomRewardText.text = "<color=#FF0000>You already collected\nchest in this dungeon.</color>";
            }
        }

        LoadSave.Save();
        Helpers.audioManager.PlayDungeonFinished();
    }
}

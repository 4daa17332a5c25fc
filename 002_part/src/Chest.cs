/*
 * Holds one chest type's index, icons and open time, with one reward range per contents entry.
 */
using UnityEngine;

public class Chest : MonoBehaviour
{
    public int index;
    public string chestName = "Chest";
    public Sprite chestIcon;
    public Sprite openedIcon;
    public int openTime;
    public ChestContents[] contents;

    [System.Serializable]
    public class ChestContents
    {
        public RewardType rewardType;
        public int rewardFrom;
        public int rewardTo;
        public int calculatedReward;
    }
}

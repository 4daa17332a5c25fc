/*
 * Inspector configuration for one special-encounter room, grouped by the encounter types it can
 * have: treasure, merchant, quest, room unlock and dialog. Each instance is a child of the
 * special-encounters container, found by index from VisitedRoom and Globals. The stored properties
 * only hold values set from outside, and GetChest draws a chest by the weights below.
 */
using UnityEngine;

public class SpecialEncounter : MonoBehaviour
{
    [Header("General")]
    public int index;
    public string specialEncounterName = "Special room";
    public string description = "You found a...";
    public string visitedRoomDesc = "This is a special encounter...";
    public Sprite image;
    public SpecialEncounterType type;

    public RewardType rewardType;
    public int rewardFrom;
    public int rewardTo;
    public int woodenChestWeight = 300;
    public int silverChestWeight = 100;
    public int goldenChestWeight = 19;
    public int magicalChestWeight = 1;
    int _storedReward = 0;
    public int storedReward
    {
        get
        {
            return _storedReward;
        }

        set
        {
            _storedReward = value;
        }
    }

    public int unlocks = 0;
    /// <summary>
    /// Globals.CheckVariables and VisitedRoom read this to decide how an unvisited room is set up
    /// and shown.
    /// </summary>
    public bool hidden = false;
    public bool showOnlyOnce;


    [Header("Type 1 - treasure")]
    public byte dummy = 0;

    [Header("Type 2 - merchant")]
    public ShopCurrency payMerchantIn;
    public GoodsForPurchase goodsOfferred;
    public int goodsQuantity;
    public int priceFrom;
    public int priceTo;
    public bool payAlsoWithAd = false;
    int _storedPrice = 0;
    public int storedPrice
    {
        get
        {
            return _storedPrice;
        }

        set
        {
            _storedPrice = value;
        }

    }

    [Header("Type 3 - quest")]
    public Quest quest;

    [Header("Type 4 - Unlock another room")]
    public int dummy2;

    [Header("Type 5 - dialog")]
    public DialogOptions[] dialogOptions;

    /// <summary>
    /// One selectable answer in a dialog encounter, with its own reward range, unlocks value and
    /// stored reward.
    /// </summary>
    [System.Serializable]
    public class DialogOptions
    {
        public string optionText = string.Empty;
        public string responseText = "You did...";
        public AnswerOutcome outcome;
        public RewardType rewardType;
        public int rewardFrom;
        public int rewardTo;
        public int unlocks;
        int _storedReward = 0;
        public int storedReward
        {
            get
            {
                return _storedReward;
            }

            set
            {
                _storedReward = value;
            }
        }
    }

    Chest _storedChest;

    public Chest storedChest
    {
        get
        {
            return _storedChest;
        }

        set
        {
            _storedChest = value;
        }
    }


    public Chest GetChest(int _dungeon = 0)
    {
        Chest chestToOpen = null;
        // With weights 300, 100, 19 and 1 the total is 420, so 0..299 gives wooden, 300..399
        // silver, 400..418 golden and only 419 magical. If every weight is 0, Random.Range(0, 0)
        // returns 0 and the magical chest is chosen.
        int totalWeight = woodenChestWeight + silverChestWeight + goldenChestWeight + magicalChestWeight;
        int rnd = Random.Range(0, totalWeight);

        if (rnd < woodenChestWeight)
        {
            chestToOpen = Helpers.chestsManager.woodenChest;
        }
        else if (rnd < woodenChestWeight + silverChestWeight)
        {
            chestToOpen = Helpers.chestsManager.silverChest;
        }
        else if (rnd < woodenChestWeight + silverChestWeight + goldenChestWeight)
        {
            chestToOpen = Helpers.chestsManager.goldenChest;
        }
        else
        {
            chestToOpen = Helpers.chestsManager.magicalChest;
        }

        return chestToOpen;
    }
}

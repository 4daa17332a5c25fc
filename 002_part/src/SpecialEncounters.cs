/*
 * Runs the random special-encounter rooms. It draws a weighted encounter from the current config,
 * fills the shared text template for its type, and shows either the main encounter window or the
 * dialog window. The chosen encounter is kept in a field that later button handlers (leave, buy,
 * option pick, hide) read, so EnterSpecialEncounter must run before any of them. Each handler
 * records the encounter's reuse state in the player's visited list and saves. Every exit path ends
 * by showing the next-room arrows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class SpecialEncounters : MonoBehaviour
{
    /// <summary>
    /// The pick sprite marks a treasure that can be taken. The OK sprite is the default, and
    /// treasure falls back to it when no chest slot is free.
    /// </summary>
    public Sprite closeButtonImageOK;
    public Sprite closeButtonImagePick;

    public Image specialEncounterIcon;
    public Image closeMenuButtonIcon;
    public Image specialEncounterOptionsIcon;
    public Text specialEncounterText;
    public Text specialEncountersDialogText;
    public GameObject[] optionButtons;
    public Text dialogResponse;
    public MenuGroup specialEncountersMenu;
    public MenuGroup specialEncountersDialog;
    public GameObject OkButton;
    public GameObject dialogOkButton;
    public GameObject deathButton;
    public GameObject YesButton;
    public GameObject NoButton;
    public GameObject AdButton;
    public RectTransform windowTransform;

    /// <summary>
    /// Set by EnterSpecialEncounter and shared by every later handler. Its stored price, reward and
    /// chest carry values computed at display time over to the moment the player acts.
    /// </summary>
    SpecialEncounter actualSpecialEncounter = null;

    /// <summary>
    /// Treasure uses the smaller window and every other type the larger one. A treasure chest that
    /// cannot be carried switches to the larger window to fit the extra warning line.
    /// </summary>
    Vector2 smallerWindowSize = new Vector2(360, 390);
    Vector2 largerWindowSize = new Vector2(360, 460);

    /// <summary>
    /// Picks an encounter, resets its stored values, shows its description and image, then hands
    /// off to the handler for its type. When no acceptable encounter is found, it goes straight to
    /// the exits.
    /// </summary>
    public void EnterSpecialEncounter()
    {
        // Hides every merchant and OK button first, so the type handler turns on only the ones it
        // needs.
        OkButton.SetActive(false);
        YesButton.SetActive(false);
        NoButton.SetActive(false);
        AdButton.SetActive(false);
        closeMenuButtonIcon.sprite = closeButtonImageOK;

        actualSpecialEncounter = null;
        bool taken = false;

        if (Helpers.configManager.CurrentConfig != null)
        {
            // Caps the number of draws at 300, so the loop always ends even when few or no
            // encounters pass the acceptance check.
            int tries = 300;
            while (!taken && tries > 0)
            {
                // Random.Range with ints excludes the upper bound, and the first entry whose
                // running weight sum exceeds the draw is chosen. With weights 5, 3, 2 and sum 10,
                // a draw of 6 passes 5 (not > 6) and stops at 8, which picks the second entry.
                int randomNo = Random.Range(0, Helpers.configManager.CurrentConfig.specialsWeightsSum);
                int sum = 0;
                for (int i = 0; i < Helpers.configManager.CurrentConfig.availableSpecials.Length; i++)
                {
                    sum += Helpers.configManager.CurrentConfig.availableSpecials[i].weight;
                    if (sum > randomNo)
                    {
                        actualSpecialEncounter = Helpers.configManager.CurrentConfig.availableSpecials[i].specialEncounter;
                        // The encounter index is 1-based, so index 1 reads slot 0. The encounter
                        // is accepted only when its state is neither alwaysAvailable nor onlyOnce,
                        // and when it is not a quest while another quest is active.
                        if (Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] != (int)SpecialEncounterReusage.alwaysAvailable &&
                            Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] != (int)SpecialEncounterReusage.onlyOnce)
                        {
                            if (actualSpecialEncounter.type != SpecialEncounterType.quest || !Helpers.questManager.isQuestActive)
                                taken = true;
                        }
                        // Stops at the first cumulative match whether or not it was accepted. A
                        // rejected match simply costs one try and triggers a fresh draw.
                        break;
                    }
                }
                tries--;
            }
        }

        // A rejected last draw can leave the field non-null with taken still false, so both checks
        // are needed before the encounter is shown.
        if (taken && actualSpecialEncounter != null)
        {
            // Re-enables OK, which LeaveSpecialEncounter disables for treasure.
            OkButton.GetComponent<Button>().interactable = true;
            // Clears values left over from the last time this encounter asset was used.
            actualSpecialEncounter.storedReward = 0;
            actualSpecialEncounter.storedPrice = 0;

            // The description is the template that the type handlers edit with Replace, so it must
            // be set before the switch.
            specialEncounterText.text = actualSpecialEncounter.description;
            if (actualSpecialEncounter.image != null)
            {
                specialEncounterIcon.sprite = actualSpecialEncounter.image;
                specialEncounterIcon.enabled = true;
            }
            else
                specialEncounterIcon.enabled = false;

            switch (actualSpecialEncounter.type)
            {
                case SpecialEncounterType.treasure:
                    windowTransform.sizeDelta = smallerWindowSize;
                    SpecialEncounterTreasure(actualSpecialEncounter);
                    break;
                case SpecialEncounterType.merchant:
                    windowTransform.sizeDelta = largerWindowSize;
                    SpecialEncounterMerchant(actualSpecialEncounter);
                    break;
                case SpecialEncounterType.options:
                    windowTransform.sizeDelta = largerWindowSize;
                    SpecialEncounterQuestions(actualSpecialEncounter);
                    break;
                case SpecialEncounterType.unlocksAnotherRoom:
                    windowTransform.sizeDelta = largerWindowSize;
                    SpecialEncounterUnlock(actualSpecialEncounter);
                    break;
                case SpecialEncounterType.quest:
                    windowTransform.sizeDelta = largerWindowSize;
                    SpecialEncounterQuest(actualSpecialEncounter);
                    break;
            }
        }
        else
        {
            Helpers.gameManager.ShownextRoomArrows();
        }
    }

    /// <summary>
    /// Treasure grants the reward computed when it was shown, then hides after a short delay.
    /// Merchant, unlock and quest only hide, and options closes the dialog window instead. The exit
    /// arrows are shown even when no encounter was set.
    /// </summary>
    public void LeaveSpecialEncounter()
    {
        if (actualSpecialEncounter != null)
            switch (actualSpecialEncounter.type)
            {
                case SpecialEncounterType.treasure:
                    // Disabled before the reward is granted. EnterSpecialEncounter turns it back
                    // on for the next encounter.
                    OkButton.GetComponent<Button>().interactable = false;
                    switch (actualSpecialEncounter.rewardType)
                    {
                        case RewardType.chest:
                            // FindEmptyChestSlots returns -1 when every slot is full. In that case
                            // the chest is silently dropped, which matches the warning shown by
                            // SpecialEncounterTreasure.
                            if (Helpers.FindEmptyChestSlots() != -1)
                                Helpers.rewards.RewardedWithChest(actualSpecialEncounter.storedChest, true);
                            break;
                        case RewardType.gold:
                            Analytics.CustomEvent("Gold.Source.SE", new Dictionary<string, object>
                                {
                                    { "Amount", actualSpecialEncounter.storedReward }
                                });
                            Helpers.rewards.RewardedWithGold(actualSpecialEncounter.storedReward, true);
                            break;
                        case RewardType.gems:
                            Analytics.CustomEvent("Gems.Source.SE", new Dictionary<string, object>
                                {
                                    { "Amount", actualSpecialEncounter.storedReward }
                                });
                            Helpers.rewards.RewardedWithGems(actualSpecialEncounter.storedReward, true);
                            break;
                        case RewardType.power:
                            Analytics.CustomEvent("Power.Source.SE", new Dictionary<string, object>
                                {
                                    { "Amount", actualSpecialEncounter.storedReward }
                                });
                            Helpers.rewards.RewardedWithPower(actualSpecialEncounter.storedReward, true);
                            break;
                    }

                    specialEncountersMenu.Hide(0.15f);
                    break;
                case SpecialEncounterType.merchant:
                    specialEncountersMenu.Hide(0);
                    break;
                case SpecialEncounterType.unlocksAnotherRoom:
                    specialEncountersMenu.Hide(0);
                    break;
                case SpecialEncounterType.quest:
                    specialEncountersMenu.Hide(0);
                    break;
                case SpecialEncounterType.options:
                    specialEncountersDialog.Hide(0);
                    break;
            }
        Helpers.gameManager.ShownextRoomArrows();
    }

    /// <summary>
    /// Computes the reward once, stores it for LeaveSpecialEncounter to grant, and puts it in place
    /// of the %% placeholder. For a chest reward, it also swaps the icon to the chest's icon.
    /// </summary>
    public void SpecialEncounterTreasure(SpecialEncounter specialEncounter)
    {
        OkButton.SetActive(true);
        closeMenuButtonIcon.sprite = closeButtonImagePick;
        switch (specialEncounter.rewardType)
        {
            case RewardType.chest:
                actualSpecialEncounter.storedChest = actualSpecialEncounter.GetChest();
                specialEncounterText.text = specialEncounterText.text.Replace("%%", "<color=#FF0000>" + actualSpecialEncounter.storedChest.chestName + "</color>");
                specialEncounterIcon.sprite = actualSpecialEncounter.storedChest.chestIcon;
                // No free slot: a warning is appended, the icon falls back to OK, and the window
                // is enlarged to fit the text.
                if (Helpers.FindEmptyChestSlots() == -1)
                {
                    specialEncounterText.text += "\n\n<color=#FF0000>Unfortunately you cannot carry any more unopened chests.</color>";
                    closeMenuButtonIcon.sprite = closeButtonImageOK;
                    windowTransform.sizeDelta = largerWindowSize;
                }
                break;
            case RewardType.gold:
                // The reward is rolled from the encounter's range, scaled by the current dungeon
                // and room.
                actualSpecialEncounter.storedReward = Calculations.GetRewardValue(RewardOrigin.dungeon, RewardType.gold, specialEncounter.rewardFrom, specialEncounter.rewardTo, Globals.actualDungeon, Globals.actualRoom, true);
                specialEncounterText.text = specialEncounterText.text.Replace("%%", "<color=#FF0000>" + Helpers.NumberToString(actualSpecialEncounter.storedReward) + " gold coins</color>");
                break;
            case RewardType.gems:
                actualSpecialEncounter.storedReward = Calculations.GetRewardValue(RewardOrigin.dungeon, RewardType.gems, specialEncounter.rewardFrom, specialEncounter.rewardTo, Globals.actualDungeon, Globals.actualRoom, true);
                specialEncounterText.text = specialEncounterText.text.Replace("%%", "<color=#FF0000>" + Helpers.NumberToString(actualSpecialEncounter.storedReward) + " gems</color>");
                break;
            case RewardType.power:
                actualSpecialEncounter.storedReward = Calculations.GetRewardValue(RewardOrigin.dungeon, RewardType.power, specialEncounter.rewardFrom, specialEncounter.rewardTo, Globals.actualDungeon, Globals.actualRoom, true);
                specialEncounterText.text = specialEncounterText.text.Replace("%%", "<color=#FF0000>" + Helpers.NumberToString(actualSpecialEncounter.storedReward) + "</color>");
                break;
        }

        specialEncountersMenu.Show(0.4f);

        // onlyOnce makes the pick loop reject this encounter from now on, while usedOneTime still
        // lets it be drawn again. The state is saved right away, before the player acts.
        if (actualSpecialEncounter.showOnlyOnce)
            Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] = (int)SpecialEncounterReusage.onlyOnce;
        else
            Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] = (int)SpecialEncounterReusage.usedOneTime;
        LoadSave.Save();
    }

    /// <summary>
    /// Sets up a yes/no offer, plus an ad option when one is possible. It stores price and goods
    /// quantity for BuyItem, fills the &amp;&amp; and %% placeholders, and appends the payment
    /// question.
    /// </summary>
    public void SpecialEncounterMerchant(SpecialEncounter specialEncounter)
    {
        YesButton.SetActive(true);
        NoButton.SetActive(true);
        // The ad option needs both a loaded rewarded video and an encounter that allows ad
        // payment.
        bool adReady = Advertisement.IsReady("rewardedVideo") && specialEncounter.payAlsoWithAd;
        if (adReady)
        {
            AdButton.SetActive(true);
            // With the ad button shown, Yes sits at x -95 and No at x 0. Without it, the two
            // buttons are centred at -55 and 55, all at y 19.
            Vector3 pos = new Vector3(0, 19, 0);
            pos.x = -95;
            YesButton.GetComponent<RectTransform>().anchoredPosition3D = pos;
            pos.x = 0;
            NoButton.GetComponent<RectTransform>().anchoredPosition3D = pos;
        }
        else
        {
            Vector3 pos = new Vector3(0, 19, 0);
            pos.x = -55;
            YesButton.GetComponent<RectTransform>().anchoredPosition3D = pos;
            pos.x = 55;
            NoButton.GetComponent<RectTransform>().anchoredPosition3D = pos;
        }

        actualSpecialEncounter.storedPrice = Calculations.GetPriceValue(specialEncounter.priceFrom, specialEncounter.priceTo, Globals.actualDungeon, Globals.actualRoom);
        // Passing goodsQuantity as both ends of the range fixes the base amount before dungeon and
        // room scaling.
        actualSpecialEncounter.storedReward = Calculations.GetRewardValue(RewardOrigin.other, Helpers.ConvertPurchasetype(specialEncounter.goodsOfferred), specialEncounter.goodsQuantity, specialEncounter.goodsQuantity, Globals.actualDungeon, Globals.actualRoom, true);

        // Chest goods show the chest name in place of &&. Other goods show the enum name, and the
        // scaled quantity in place of %%.
        if (actualSpecialEncounter.goodsOfferred == GoodsForPurchase.chest)
        {
            actualSpecialEncounter.storedChest = actualSpecialEncounter.GetChest();
            specialEncounterText.text = specialEncounterText.text.Replace("&&", "<color=#FF0000>" + specialEncounter.storedChest.chestName + "</color>");
        }
        else
        {
            specialEncounterText.text = specialEncounterText.text.Replace("&&", "<color=#FF0000>" + specialEncounter.goodsOfferred + "</color>");
            specialEncounterText.text = specialEncounterText.text.Replace("%%", "<color=#FF0000>" + Helpers.NumberToString(specialEncounter.storedReward) + "</color>");
        }

        if (!adReady)
            specialEncounterText.text += "\n\nWill you pay <color=#FF0000>" + Helpers.NumberToString(actualSpecialEncounter.storedPrice) + " " + specialEncounter.payMerchantIn + "</color>?";
        else
            specialEncounterText.text += "\n\nYou can pay <color=#FF0000>" + Helpers.NumberToString(actualSpecialEncounter.storedPrice) + " " + specialEncounter.payMerchantIn + "</color> or <color=#FF0000>watch ad</color> as payment.";

        specialEncountersMenu.Show(0.4f);

        if (actualSpecialEncounter.showOnlyOnce)
            Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] = (int)SpecialEncounterReusage.onlyOnce;
        else
            Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] = (int)SpecialEncounterReusage.usedOneTime;
        LoadSave.Save();
    }

    /// <summary>
    /// Shop.Buy returns whether the purchase went through. Analytics are only logged on success,
    /// but the menu closes and the exits appear either way.
    /// </summary>
    public void BuyItem()
    {
        if (Helpers.shop.Buy(actualSpecialEncounter.goodsOfferred, actualSpecialEncounter.storedChest, actualSpecialEncounter.storedReward, actualSpecialEncounter.storedPrice, actualSpecialEncounter.payMerchantIn))
        {
            switch (actualSpecialEncounter.payMerchantIn)
            {
                case ShopCurrency.gold:
                    Analytics.CustomEvent("Gold.Sink.Merchant", new Dictionary<string, object>
                        {
                        { "Amount", actualSpecialEncounter.storedPrice }
                        });
                    break;
                case ShopCurrency.gems:
                    Analytics.CustomEvent("Gems.Sink.Merchant", new Dictionary<string, object>
                        {
                        { "Amount", actualSpecialEncounter.storedPrice }
                        });
                    break;
            }
            switch (actualSpecialEncounter.goodsOfferred)
            {
                case GoodsForPurchase.power:
                    Analytics.CustomEvent("Power.Source.Merchant", new Dictionary<string, object>
                        {
                        { "Amount", actualSpecialEncounter.storedReward }
                        });
                    break;
                default:
                    break;
            }
        }

        specialEncountersMenu.Hide(0);
        Helpers.gameManager.ShownextRoomArrows();
    }

    /// <summary>
    /// Readiness is checked again because it may have changed since the offer was shown. If no ad
    /// is ready, the window closes without a purchase.
    /// </summary>
    public void BuyItemWithAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = BuyItemWithAdCallBack };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            DontBuyItem();
        }
    }

    /// <summary>
    /// Only a fully watched ad buys the goods, at price 0 in the advertisement currency. A skipped
    /// or failed ad just closes the window.
    /// </summary>
    public void BuyItemWithAdCallBack(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            if (Helpers.shop.Buy(actualSpecialEncounter.goodsOfferred, actualSpecialEncounter.storedChest, actualSpecialEncounter.storedReward, 0, ShopCurrency.advertisement))
            {
                Analytics.CustomEvent("Ad.Merchant", new Dictionary<string, object>
                        {
                        { "Amount", 1 }
                        });
            }
        }
        specialEncountersMenu.Hide(0);
        Helpers.gameManager.ShownextRoomArrows();
    }

    public void DontBuyItem()
    {
        specialEncountersMenu.Hide(0);
        Helpers.gameManager.ShownextRoomArrows();
    }

    /// <summary>
    /// Marks this encounter as never to be drawn again, and sets the target encounter's slot
    /// (unlocks - 1) to onceAvailable, a state the pick loop accepts.
    /// </summary>
    public void SpecialEncounterUnlock(SpecialEncounter specialEncounter)
    {
        OkButton.SetActive(true);
        specialEncounterText.text += "\n\nA new room is now <color=#FF0000>unlocked</color>.";

        specialEncountersMenu.Show(0.4f);
        Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] = (int)SpecialEncounterReusage.onlyOnce;
        Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.unlocks - 1] = (int)SpecialEncounterReusage.onceAvailable;
        LoadSave.Save();
    }

    public void SpecialEncounterQuest(SpecialEncounter specialEncounter)
    {
        OkButton.SetActive(true);
        // The reward is stored on the encounter before StartNewQuest receives it.
        actualSpecialEncounter.storedReward = Calculations.GetRewardValue(RewardOrigin.dungeon, specialEncounter.rewardType, specialEncounter.rewardFrom, specialEncounter.rewardTo, Globals.actualDungeon, Globals.actualRoom, true);

        // The header is prepended before the Replace calls, so the placeholders further down the
        // template are still found.
        specialEncounterText.text = "<color=#30882B>New quest</color>\n\n" + specialEncounterText.text;
        switch (specialEncounter.quest.questType)
        {
            case QuestType.kill:
                specialEncounterText.text = specialEncounterText.text.Replace("&&", "<color=#FF0000>" + specialEncounter.quest.monster.name + "</color>");
                break;
            case QuestType.collect:
                specialEncounterText.text = specialEncounterText.text.Replace("&&", "<color=#FF0000>" + specialEncounter.quest.itemToCollect.ToString() + "</color>");
                break;
        }
        // The quest quantity is cast to int for display, so any fraction is dropped.
        specialEncounterText.text = specialEncounterText.text.Replace("%%", "<color=#FF0000>" + Helpers.NumberToString((int)specialEncounter.quest.quantity) + "</color>");
        Helpers.questManager.StartNewQuest(actualSpecialEncounter);

        specialEncountersMenu.Show(0.4f);
        if (actualSpecialEncounter.showOnlyOnce)
            Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] = (int)SpecialEncounterReusage.onlyOnce;
        else
            Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] = (int)SpecialEncounterReusage.usedOneTime;
        LoadSave.Save();
    }

    /// <summary>
    /// Fills the dialog window with one button per dialog option. Each reward option's amount is
    /// rolled up front and stored on that option for SelectedOption to use. Requires dialogOptions
    /// to have no more entries than optionButtons.
    /// </summary>
    public void SpecialEncounterQuestions(SpecialEncounter specialEncounter)
    {
        dialogOkButton.SetActive(false);
        deathButton.SetActive(false);
        if (specialEncounter != null)
        {
            specialEncountersDialogText.text = specialEncounter.description;

            dialogResponse.text = string.Empty;
            // Every button is hidden first, so buttons left over from an encounter with more
            // options do not stay visible.
            for (int i = 0; i < optionButtons.Length; i++)
                optionButtons[i].SetActive(false);
            dialogResponse.text = string.Empty;
            for (int i = 0; i < specialEncounter.dialogOptions.Length; i++)
            {
                optionButtons[i].SetActive(true);
                // The option label is read from the button's second child.
                Text optionTextComponent = optionButtons[i].transform.GetChild(1).gameObject.GetComponent<Text>();
                optionTextComponent.text = "<color=#30882B>" + specialEncounter.dialogOptions[i].optionText + "</color>";
                if (specialEncounter.dialogOptions[i].outcome == AnswerOutcome.reward)
                {
                    specialEncounter.dialogOptions[i].storedReward = Calculations.GetRewardValue(RewardOrigin.dungeon, actualSpecialEncounter.dialogOptions[i].rewardType, actualSpecialEncounter.dialogOptions[i].rewardFrom, actualSpecialEncounter.dialogOptions[i].rewardTo, Globals.actualDungeon, Globals.actualRoom, true);
                    // The absolute value is shown, so a negative reward (a loss) reads as a plain
                    // amount in the option text.
                    optionTextComponent.text = optionTextComponent.text.Replace("%%", "<color=#FF0000>" + Helpers.NumberToString(Mathf.Abs(specialEncounter.dialogOptions[i].storedReward)) + "</color>");
                }
            }
        }
        specialEncountersDialog.Show(0.4f);
    }

    /// <summary>
    /// optionNo is 1-based, so option 1 maps to dialogOptions[0]. Applies that option's outcome and
    /// shows its response. The option buttons are hidden first, so only one answer can be chosen.
    /// </summary>
    public void SelectedOption(int optionNo)
    {
        for (int i = 0; i < optionButtons.Length; i++)
            optionButtons[i].SetActive(false);
        deathButton.SetActive(false);
        dialogOkButton.SetActive(false);

        if (actualSpecialEncounter.showOnlyOnce)
            Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] = (int)SpecialEncounterReusage.onlyOnce;
        else
            Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.index - 1] = (int)SpecialEncounterReusage.usedOneTime;
        switch (actualSpecialEncounter.dialogOptions[optionNo - 1].outcome)
        {
            case AnswerOutcome.reward:
                // The amount rolled when the options were shown, which may be negative.
                int value = actualSpecialEncounter.dialogOptions[optionNo - 1].storedReward;
                dialogResponse.text = "<color=#30882B>" + actualSpecialEncounter.dialogOptions[optionNo - 1].responseText + "</color>";
                dialogResponse.text = dialogResponse.text.Replace("%%", "<color=#FF0000>" + Helpers.NumberToString(value) + "</color>");
                switch (actualSpecialEncounter.dialogOptions[optionNo - 1].rewardType)
                {
                    case RewardType.gold:
                        Helpers.rewards.RewardedWithGold(value, true);
                        // A positive amount is logged as a source. Zero or less is logged as a
                        // sink with the sign flipped, so -40 gold is granted as -40 and logged as
                        // 40.
                        if(value > 0)
                        {
                            Analytics.CustomEvent("Gold.Source.SE", new Dictionary<string, object>
                                {
                                    { "Amount", value }
                                });
                        }
                        else
                        {
                            Analytics.CustomEvent("Gold.Sink.SE", new Dictionary<string, object>
                                {
                                    { "Amount", -value }
                                });
                        }
                        break;
                    case RewardType.gems:
                        Analytics.CustomEvent("Gems.Source.SE", new Dictionary<string, object>
                                {
                                    { "Amount", value }
                                });
                        Helpers.rewards.RewardedWithGems(value, true);
                        break;
                    case RewardType.power:
                        Analytics.CustomEvent("Power.Source.SE", new Dictionary<string, object>
                                {
                                    { "Amount", value }
                                });
                        Helpers.rewards.RewardedWithPower(value, true);
                        break;
                    case RewardType.chest:
                        // A chest is drawn fresh here, not taken from the option's stored values.
                        Helpers.rewards.RewardedWithChest(actualSpecialEncounter.GetChest(), true);
                        break;
                }
                dialogOkButton.SetActive(true);
                break;
            case AnswerOutcome.nothing:
                dialogResponse.text = "<color=#30882B>" + actualSpecialEncounter.dialogOptions[optionNo - 1].responseText + "</color>";
                dialogOkButton.SetActive(true);
                break;
            case AnswerOutcome.unlockRoom:
                // A target already at onceAvailable, usedOneTime or onlyOnce counts as unlocked
                // and is left unchanged. Any other state is set to onceAvailable and saved.
                int specialEncounterUnlockState = (int)Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.dialogOptions[optionNo - 1].unlocks - 1];
                if (specialEncounterUnlockState == (int)SpecialEncounterReusage.onceAvailable ||
                    specialEncounterUnlockState == (int)SpecialEncounterReusage.usedOneTime ||
                    specialEncounterUnlockState == (int)SpecialEncounterReusage.onlyOnce)
                    dialogResponse.text = "<color=#30882B>Nothing happened as the room is already unlocked.</color>";
                else
                {
                    Globals.playerStats.visitedSpecialEncounters[actualSpecialEncounter.dialogOptions[optionNo - 1].unlocks - 1] = (int)SpecialEncounterReusage.onceAvailable;
                    LoadSave.Save();
                    dialogResponse.text = "<color=#30882B>" + actualSpecialEncounter.dialogOptions[optionNo - 1].responseText + "</color>";
                    dialogResponse.text += "\n\nA new room has been <color=#FF0000>unlocked</color>.";
                }
                dialogOkButton.SetActive(true);
                break;
            case AnswerOutcome.death:
                dialogResponse.text = "<color=#30882B>" + actualSpecialEncounter.dialogOptions[optionNo - 1].responseText + "</color>";
                // Death is applied at once, and only the death button is offered, with no OK.
                Helpers.player.Die(0f);
                deathButton.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Closes the dialog from its OK button and opens the exits.
    /// </summary>
    public void HideSpecialEncounterQuestions()
    {
        specialEncountersDialog.Hide(0);
        Helpers.gameManager.ShownextRoomArrows();
    }
}

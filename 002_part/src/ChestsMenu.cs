/*
 * Drives the chest screen: it refreshes every ChestSlot, opens a detail panel for one chosen slot,
 * and lets the player start a timed open, pay gems to open at once, or remove the chest after a
 * rewarded ad. ShowChestDetail stores the chosen slot in activeSlot, and OpenChest, DumpChest and
 * DoDumpChest then act on it, so it must run first. The opening chest is kept in
 * Globals.playerStats as a slot index plus an end time, cleared to 0 and DateTime.MinValue when no
 * chest is opening. After any open, the ShowChestRewards coroutine plays the reward animations one
 * by one and only then reveals the close button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Analytics;


public class ChestsMenu : MonoBehaviour
{
					
	public ChestSlot[] chestSlots;
	public MenuGroup chestDetail;
	public Image chestDetailImage;
	public Text openTimeText;
	public Text openForFreeText;
	public Text priceText;
	public Text chestName;
	public GameObject openButton;
	public GameObject priceInfo;
	public GameObject closeButton;
	public Animation openRewardGold;
	public Animation openRewardGems;
	public Animation openRewardPower;
	public Text goldAmount;
	public Text gemsAmount;
	public Text powerAmount;
	public Button adButtonDetail;
	public Button adButtonConfirm;
	
	/// <summary>
	/// Slot whose detail panel is shown; while it is null, Update writes no countdown.
	/// </summary>
	private ChestSlot _activeSlot;

	public ChestSlot activeSlot
	{
		get { return _activeSlot;}
		set { _activeSlot = value;}
	}
	
	private void ShowingMenu()
	{
		adButtonDetail.interactable = Advertisement.IsReady("rewardedVideo");
		Refresh();
	}

	public void Refresh()
	{
		for (int i=0; i<chestSlots.Length; i++)
		{
			chestSlots[i].Refresh();
		}
	}
	
	/// <summary>
	/// Runs only while the component is enabled, and only the opening case turns it on, so the
	/// countdown copies that slot's own timer text every frame.
	/// </summary>
	private void Update()
	{
		if (activeSlot != null)
		{
			openTimeText.text = "Opens in " + activeSlot.chestOpenTime.text;
		}
	}
	
	/// <summary>
	/// Rewinding before deactivating resets each reward animation, so the next ShowChestRewards
	/// starts it from its first frame.
	/// </summary>
	public void HideEffects()
	{
		openRewardGold.Rewind();
		openRewardGold.gameObject.SetActive(false);
		openRewardGems.Rewind();
		openRewardGems.gameObject.SetActive(false);
		openRewardPower.Rewind();
		openRewardPower.gameObject.SetActive(false);
	}

	public void ShowChestDetail(ChestSlot slot)
	{
		adButtonConfirm.interactable = Advertisement.IsReady("rewardedVideo");
		
		activeSlot = slot;
		// Disabled first so Update stops copying the timer of a previously shown slot.
		enabled = false;
		openTimeText.text = string.Empty;
		if (slot != null)
		{
			chestDetail.Show(0f);

			chestDetailImage.sprite = slot.chest.chestIcon;
			priceText.text = slot.priceText.text;
			chestName.text = slot.chest.chestName;
			// All action widgets are hidden up front and each status case below turns on just what
			// it needs, so a status with no case shows only the image, name and price.
			priceInfo.SetActive(false);
			openButton.SetActive(false);
			closeButton.SetActive(false);
			openForFreeText.enabled = false;
			switch (slot.status)
			{
				case ChestSlotStatus.readyToOpenForFree:
					openForFreeText.enabled = true;
					openButton.SetActive(true);
				break;

				case ChestSlotStatus.readyToOpenForGems:
					priceInfo.SetActive(true);
					openButton.SetActive(true);
				break;

				case ChestSlotStatus.opening:
					enabled = true;
					priceInfo.SetActive(true);
					openButton.SetActive(true);
				break;

				// A finished timed open is collected as soon as the detail is shown, with no
				// button press: the stored opening state is cleared, the reward is granted, then
				// the animation starts.
				case ChestSlotStatus.opened:

					// Vyprazdnit slot
					Globals.playerStats.openingChestSlot = 0;
					Globals.playerStats.openingChestTime = System.DateTime.MinValue;

					Helpers.rewards.OpenChestAndGetReward(activeSlot, true);
					Helpers.audioManager.PlayChestOpen();

					StartCoroutine(ShowChestRewards(activeSlot));
				break;
			}
		}
	}
	
	public void OpenChest()
	{
		switch (activeSlot.status)
		{
			case ChestSlotStatus.readyToOpenForFree:
				// Starts the timed open: a chest with openTime 3600 gets an end time one hour from
				// now, and only one slot index is stored, so this replaces any earlier record.
				Globals.playerStats.openingChestSlot = activeSlot.index;
				Globals.playerStats.openingChestTime = System.DateTime.Now.AddSeconds(activeSlot.chest.openTime);
				
				LoadSave.Save();
				Helpers.audioManager.PlayChestUnlock();
				chestDetail.Hide(0f);
			break;
			
			case ChestSlotStatus.readyToOpenForGems:
				// When Buy returns false, nothing else in this case runs and the chest stays as it
				// was.
				if (Helpers.shop.Buy(GoodsForPurchase.openingChest, activeSlot.chest, 1, activeSlot.openPrice, ShopCurrency.gems))
				{
					
					// A gem open clears the opening record only when it belongs to this same slot,
					// leaving another slot's timed open untouched.
					if (activeSlot.index == Globals.playerStats.openingChestSlot)
					{
						Globals.playerStats.openingChestSlot = 0;
						Globals.playerStats.openingChestTime = System.DateTime.MinValue;
					}
					
					Helpers.rewards.OpenChestAndGetReward(activeSlot, true);
					Helpers.audioManager.PlayChestOpen();
					
					Analytics.CustomEvent("Gems.Sink.Chest", new Dictionary<string, object>
					{
						{ "Amount", activeSlot.openPrice}
					});
					
					StartCoroutine(ShowChestRewards(activeSlot));
				}
			break;
			
			case ChestSlotStatus.opening:
				if (Helpers.shop.Buy(GoodsForPurchase.openingChest, activeSlot.chest, 1, activeSlot.openPrice, ShopCurrency.gems))
				{
					
					Globals.playerStats.openingChestSlot = 0;
					Globals.playerStats.openingChestTime = System.DateTime.MinValue;
					
					Helpers.rewards.OpenChestAndGetReward(activeSlot, true);
					Helpers.audioManager.PlayChestOpen();
					
					Analytics.CustomEvent("Gems.Sink.Chest", new Dictionary<string, object>
					{
						{ "Amount", activeSlot.openPrice}
					});
					
					openTimeText.text = string.Empty;
					enabled = false;
					StartCoroutine(ShowChestRewards(activeSlot));
				}
			break;
		}
		Refresh();
	}
	
	/// <summary>
	/// Each content entry waits 0.2 seconds before its animation, so three contents take 0.6
	/// seconds before the close button appears; types other than gold, gems and power still take
	/// their delay but show nothing.
	/// </summary>
	private IEnumerator ShowChestRewards(ChestSlot chestSlot)
	{
		chestDetailImage.sprite = chestSlot.chest.openedIcon;
		openButton.SetActive(false);
		priceInfo.SetActive(false);
		
		foreach (Chest.ChestContents content in chestSlot.chest.contents)
		{
			yield return new WaitForSeconds(0.2f);
			switch (content.rewardType)
			{
				case RewardType.gold:
					openRewardGold.gameObject.SetActive(true);
					goldAmount.text = Helpers.NumberToString(content.calculatedReward);
					openRewardGold.Play();
				break;

				case RewardType.gems:
					openRewardGems.gameObject.SetActive(true);
					gemsAmount.text = Helpers.NumberToString(content.calculatedReward);
					openRewardGems.Play();
				break;
				
				case RewardType.power:
					openRewardPower.gameObject.SetActive(true);
					powerAmount.text = Helpers.NumberToString(content.calculatedReward);
					openRewardPower.Play();
				break;
			}
		}
		closeButton.SetActive(true);
	}
	
	public void DumpChest()
	{
		// Disabled first so the removal cannot be triggered twice while the ad plays.
		adButtonConfirm.interactable = false;
		
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = DoDumpChest };
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			// With no ad ready, removal goes ahead straight away with a Failed result.
			DoDumpChest(ShowResult.Failed);
		}
	}

	protected void DoDumpChest(ShowResult result)
	{
		if (activeSlot != null)
		{
			Analytics.CustomEvent("Ad.ChestRemove", new Dictionary<string, object>
			{
				{ "Amount", 1}
			});

			if (activeSlot.index == Globals.playerStats.openingChestSlot)
			{
				Globals.playerStats.openingChestSlot = 0;
				Globals.playerStats.openingChestTime = System.DateTime.MinValue;
			}
			// Slot indexes are 1-based here, so slot 1 maps to entry 0 of both per-slot arrays.
			Globals.playerStats.unopenedChests[activeSlot.index - 1] = 0;
			Globals.playerStats.chestFoundInDungeon[activeSlot.index - 1] = 0;

			LoadSave.Save();
			chestDetail.Hide(0f);
			Refresh();
		}
	}
}

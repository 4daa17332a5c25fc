/*
 * Sets up the results screen and its revive options. On showing it saves progress and enables the
 * gem and ad revive buttons only when allowed: both are off in a boss room, gems need a balance of
 * at least revivePriceInGems, and ads need no earlier ad revive and a ready ad. Both revive paths
 * end in DoReviveSettings, which hides the menu, revives the player, hides the enemy and shows the
 * next-room arrows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class Results : MonoBehaviour
{
	public Text reviveForGemsText;

	public Button reviveForGemsButton1;
	public Button reviveForGemsButton2;
	public Button reviveForAdButton1;
	public Button reviveForAdButton2;
	public Button reviveButton;

	public MenuGroup resultsMenu;
	public GameObject notEnoughGems;
	public GameObject adNotAvailable;
	
	private void ShowingMenu()
	{
		LoadSave.Save();

		PlayerPrefs.Save();
		
		reviveForGemsText.text = Helpers.NumberToString(Globals.revivePriceInGems);
		reviveButton.interactable = true;
		
		if (Globals.actualRoomType == RoomType.boss)
		{
			reviveForGemsButton1.interactable = false;
			reviveForGemsButton2.interactable = false;
			notEnoughGems.SetActive(true);
			
			reviveForAdButton1.interactable = false;
			reviveForAdButton2.interactable = false;
			adNotAvailable.SetActive(true);
		}
		else
		{
			// With a price of 3, a balance of 3 enables the gem buttons and 2 disables them.
			if ((int)Globals.playerStats.gems < Globals.revivePriceInGems)
			{
				reviveForGemsButton1.interactable = false;
				reviveForGemsButton2.interactable = false;
				notEnoughGems.SetActive(true);
			}
			else
			{
				reviveForGemsButton1.interactable = true;
				reviveForGemsButton2.interactable = true;
				notEnoughGems.SetActive(false);
			}

			// adForReviveWatched allows one ad revive; it is set in ReviveForAd and nothing here
			// clears it.
			if (Globals.adForReviveWatched == true || Advertisement.IsReady() == false)
			{
				reviveForAdButton1.interactable = false;
				reviveForAdButton2.interactable = false;
				adNotAvailable.SetActive(true);
			}
			else
			{
				reviveForAdButton1.interactable = true;
				reviveForAdButton2.interactable = true;
				adNotAvailable.SetActive(false);
			}
		}
	}
	
	public void HidingMenu()
	{
	}
	
	public void ReplayGame()
	{
		reviveButton.interactable = false;
		resultsMenu.Hide(0.5f);
		Helpers.gameManager.StartGame(Globals.actualDungeon);
	}
	
	public void ReviveForGems()
	{
		reviveButton.interactable = false;
		if (Helpers.shop.Buy(GoodsForPurchase.other, null, 0, Globals.revivePriceInGems, ShopCurrency.gems))
		{
			Analytics.CustomEvent("Gems.Sink.Revive", new Dictionary<string, object>
			{
				{ "Amount", Globals.revivePriceInGems}
			});
			
			// Each gem revive raises the price by one, so 3 becomes 4 for the next one.
			Globals.revivePriceInGems++;
			
			// Gem revives reuse the ad path's revive settings.
			DoReviveSettings(ShowResult.Finished);
		}
	}
	
	public void ReviveForAd()
	{
		reviveButton.interactable = false;
		// The flag is set and the event logged before the ad is shown, so even a missing ad uses
		// up the ad revive.
		Globals.adForReviveWatched = true;
		Analytics.CustomEvent("Ad.Revive", new Dictionary<string, object>
		{
			{ "Amount", 1}
		});
		
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = DoReviveSettings };
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			DoReviveSettings(ShowResult.Failed);
		}
	}

	protected void DoReviveSettings(ShowResult result)
	{
		resultsMenu.Hide(0.0f);
		Helpers.player.RevivePlayer();
		Helpers.configManager.HideEnemy();
		Helpers.gameManager.ShownextRoomArrows();
	}
}

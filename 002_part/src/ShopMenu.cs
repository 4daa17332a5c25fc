/*
 * Refreshes the shop when shown. The two one-time purchases show as bought and lock their buttons,
 * and once server data loads a sale multiplier is applied to the in-app slots.
 */
using BrivaVia.Lantelin.Social;
using BrivaVia.CustomData;
using UnityEngine.UI;
using UnityEngine;

public class ShopMenu : MonoBehaviour
{
	public GameObject doubleGoldBought;
	public Button doubleGoldButton1;
	public Button doubleGoldButton2;
	public GameObject doubleAutoTapBought;
	public Button doubleAutoTapButton1;
	public Button doubleAutoTapButton2;
	public ShopSlot[] inApShopSlots;
	
	[Header("Sale")]
	public GameObject saleInfo;
	public Text saleInfoText;

	private void ShowingMenu()
	{
		RefreshDoubleGold();
		RefreshDoubleAutoTapSpeed();

		Server.CustomData.CallActionAfterLoad(AfterLoadSale);
	}
	
	private void AfterLoadSale(CustomDataData data)
	{
		// Reset to 1 first so an earlier sale does not linger; it is raised only when the first
		// custom bool is set and the first float is above 1.
		Globals.saleKoef = 1f;
		
		bool show = false;
		if (data != null && data.custom_bools[0])
		{
			float koef = data.custom_floats[0];
			if (koef > 1f)
			{
				show = true;
				Globals.saleKoef = koef;
				
				// An empty string keeps the existing sale text.
				if (data.custom_strings[0] != string.Empty)
				{
					saleInfoText.text = data.custom_strings[0];
				}
			}
		}
		saleInfo.SetActive(show);
		
		for (int x=0; x<inApShopSlots.Length; x++)
		{
			inApShopSlots[x].saleBanner.SetActive(show);
			// The quantity times the multiplier is truncated: 100 with 1.25 shows 125, and with
			// 1.333 shows 133.
			inApShopSlots[x].saleText.text = Helpers.NumberToString((int)(inApShopSlots[x].quantity*Globals.saleKoef));
		}
	}

	public void RefreshDoubleGold()
	{
		if (Globals.playerStats.doubleGoldFromDungs == true)
		{
			doubleGoldBought.SetActive(true);
			doubleGoldButton1.interactable = false;
			doubleGoldButton2.interactable = false;
		}
		else
		{
			doubleGoldBought.SetActive(false);
			doubleGoldButton1.interactable = true;
			doubleGoldButton2.interactable = true;
		}
	}
	
	public void RefreshDoubleAutoTapSpeed()
	{
		if (Globals.playerStats.doubleAutoTapSpeed == true)
		{
			doubleAutoTapBought.SetActive(true);
			doubleAutoTapButton1.interactable = false;
			doubleAutoTapButton2.interactable = false;
		}
		else
		{
			doubleAutoTapBought.SetActive(false);
			doubleAutoTapButton1.interactable = true;
			doubleAutoTapButton2.interactable = true;
		}
	}
}

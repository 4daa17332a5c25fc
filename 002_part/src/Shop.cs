/*
 * Handles in-game purchases. Buy checks chest-slot space, then checks and deducts gold or gems,
 * then grants the bought goods through Helpers.rewards. PurchaseConfirm stores the chosen slot and
 * opens a confirmation dialog, and BuyItem later buys from that stored slot, so PurchaseConfirm
 * must run first. The two upgrade methods set a player flag, save, and refresh the shop menu.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
	public InfoMessage infoMessage;
	public ParticleSystem goldEffect;
	public ParticleSystem gemsEffect;
	public MenuGroup purchaseConfirm;
	public Text purchaseConfirmtext;
	public ShopMenu shopMenu;

	/// <summary>
	/// Balance left after the purchase, kept between calls; a negative value cancels the purchase.
	/// </summary>
	private int availableMoney;
	private ShopSlot actualShopSlot;

	public bool Buy(GoodsForPurchase what, Chest chest, int quantity, int totalPrice, ShopCurrency currency)
	{
		// The slot check runs before any charge, so no money is taken when no chest slot is free.
		if (what == GoodsForPurchase.chest)
			if (Helpers.FindEmptyChestSlots() == -1)
			{
				infoMessage.ShowMessage(infoMessage.notEnoughChestSlots, chest, null, 0);
				return false;
			}

		switch (currency)
		{
			case ShopCurrency.gold:
				availableMoney = Globals.playerStats.gold - totalPrice;
				break;
			case ShopCurrency.gems:
				availableMoney = Globals.playerStats.gems - totalPrice;
				break;
			// Ad purchases set the balance to 0, so they pass the check below and cost nothing.
			case ShopCurrency.advertisement:
				availableMoney = 0;
				break;
			default:
				break;
		}

		// For example, 100 gold against a price of 150 gives -50, so the purchase is refused and
		// nothing is deducted.
		if (availableMoney < 0)
		{
			infoMessage.ShowMessage(infoMessage.NotEnoughMessageForCurrency(currency), chest, null, 0);
			return false;
		}

		switch (currency)
		{
			case ShopCurrency.gold:
				Globals.playerStats.gold -= totalPrice;
				Helpers.PlayParticleSystem(goldEffect);
				infoMessage.ShowMessage(infoMessage.MessageForCurrency(currency), chest, null, -totalPrice);
				break;
			case ShopCurrency.gems:
				Globals.playerStats.gems -= totalPrice;
				Helpers.PlayParticleSystem(gemsEffect);
				infoMessage.ShowMessage(infoMessage.MessageForCurrency(currency), chest, null, -totalPrice);
				break;
			case ShopCurrency.advertisement:
				break;
			default:
				break;
		}

		switch (what)
		{
			case GoodsForPurchase.power:
				Helpers.rewards.RewardedWithPower(quantity, true);
				break;
			case GoodsForPurchase.gold:
				Helpers.rewards.RewardedWithGold(quantity, true);
				break;
			case GoodsForPurchase.gems:
				Helpers.rewards.RewardedWithGems(quantity, true);
				break;
			case GoodsForPurchase.chest:
				Helpers.rewards.RewardedWithChest(chest, true);
				break;
			// For openingChest the price is still deducted above, but no goods are granted here.
			case GoodsForPurchase.openingChest:
				break;
			default:
				break;
		}

		Helpers.rewards.Refresh();
		return true;
	}

	/// <summary>
	/// Real-money slots skip the dialog. BuyItem returns early for them, so no in-game purchase
	/// happens.
	/// </summary>
	public void PurchaseConfirm(ShopSlot _shopSlot)
	{
		actualShopSlot = _shopSlot;

		if (actualShopSlot.currency == ShopCurrency.realMoney)
		{
			BuyItem();
			return;
		}

		purchaseConfirmtext.text = "Do you wish to\npurchase <color=#FF0000>" + Helpers.NumberToString(_shopSlot.quantity) + " " + _shopSlot.goods + "</color>\nfor <color=#FF0000>" + Helpers.NumberToString((int)_shopSlot.price) + " " + _shopSlot.currency + "</color>?";

		purchaseConfirm.Show(0f);
	}

	/// <summary>
	/// Acts on the slot stored by PurchaseConfirm and does nothing if none was stored; Buy's result
	/// is discarded.
	/// </summary>
	public void BuyItem()
	{
		if (actualShopSlot != null)
		{
			if (actualShopSlot.currency == ShopCurrency.realMoney)
				return;

			Buy(actualShopSlot.goods, actualShopSlot.chest, actualShopSlot.quantity, (int)actualShopSlot.price, actualShopSlot.currency);
		}
	}

	public void BuyDoubleGoldFromDungs()
	{
		Globals.playerStats.doubleGoldFromDungs = true;
		LoadSave.Save();
		shopMenu.RefreshDoubleGold();
		Helpers.infoMessage.ShowMessage(Helpers.infoMessage.buyDoubleGold, null, null, 0);
	}

	public void BuyDoubleAutoTapSpeed()
	{
		Globals.playerStats.doubleAutoTapSpeed = true;
		LoadSave.Save();
		shopMenu.RefreshDoubleAutoTapSpeed();
		Helpers.infoMessage.ShowMessage(Helpers.infoMessage.buyDoubleAutoTapSpeed, null, null, 0);
	}
}

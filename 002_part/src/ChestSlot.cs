/*
 * Shows one chest slot. Refresh sets the slot's status, the time left, the gem price and whether
 * its button can be tapped. While the status is opening, Update calls Refresh every frame, and it
 * stops once the time runs out and the status becomes opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestSlot : MonoBehaviour
{
	public byte index;
	public Text chestOpenTime;
	public Text priceText;

	private Chest _chest;
	public Chest chest
	{
		get { return _chest; }
	}

	public ChestSlotStatus status;
	public int openPrice;

	public void Refresh()
	{
		// index is 1-based, so slot 1 reads element 0. A stored 0 means empty, and any other value
		// is the chest's definition index plus one, so a stored 3 gives GetChest(2).
		int stored = Globals.playerStats.unopenedChests[index - 1];
		chestOpenTime.text = string.Empty;
		openPrice = 0;
		if (stored == 0)
		{
			_chest = null;
			status = ChestSlotStatus.empty;
		}
		else
		{
			_chest = Helpers.definitions.GetChest(stored - 1);
			// openingChestSlot holds the 1-based index of the slot being opened, or 0 when no slot
			// is opening.
			if (Globals.playerStats.openingChestSlot == index)
			{
				int secondsLeft = (int)(Globals.playerStats.openingChestTime - System.DateTime.Now).TotalSeconds;
				if (secondsLeft <= 0)
				{
					status = ChestSlotStatus.opened;
				}
				else
				{
					status = ChestSlotStatus.opening;
					chestOpenTime.text = BrivaVia.Lantelin.Utils.GetFormattedTime_Hours(secondsLeft);
					openPrice = Calculations.ChestOpenPrice(secondsLeft);
				}
			}
			else if (Globals.playerStats.openingChestSlot == 0)
			{
				status = ChestSlotStatus.readyToOpenForFree;
			}
			else
			{
				status = ChestSlotStatus.readyToOpenForGems;
				// When another slot is already opening, this one can only be opened for gems,
				// priced on the chest's whole openTime.
				openPrice = Calculations.ChestOpenPrice(_chest.openTime);
			}
		}
		priceText.text = Helpers.NumberToString(openPrice);
		GetComponent<Button>().interactable = _chest != null;
	}

	private void Update()
	{
		if (status == ChestSlotStatus.opening)
			Refresh();
	}
}

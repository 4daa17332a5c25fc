/*
 * Applies gold, gems, power, chests and quest outcomes to Globals.playerStats, optionally saves,
 * and gives feedback through info messages, particle effects, sounds and refreshed labels. The
 * three currency methods share one pattern that clamps the total at zero and reports the amount
 * actually changed. Chest, quest, enemy and redeem-code rewards route through them and add
 * analytics events. The cheat and reset methods write the stats directly.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using System.Collections.Generic;

public enum RewardOrigin {other, dungeon};

public class Rewards : MonoBehaviour 
{
	public Text goldText;
	public Text gemsText;
	public Text chestsText;
	public Text powerText;

	public Text goldMenuText;
	public Text gemsMenuText;
	public Text powerMenuText;

	public ParticleSystem goldEffect;
	public ParticleSystem gemsEffect;
	public ParticleSystem chestsEffect;
	public ParticleSystem powerEffect;

	public MenuGroup chestMenu;
	public InfoMessage infoMessage;

	public AudioClip goldClip;
	public AudioClip gemsClip;
	public AudioClip powerClip;
	

	/// <summary>
	/// Adds a signed amount. If the total goes below zero, it is set to 0 and realAmount becomes
	/// the part actually taken: gold 5 with amount -10 gives a total of -5, then realAmount = -(-5
	/// - (-10)) = -5, and gold ends at 0.
	/// </summary>
	public void RewardedWithGold(int amount, bool withSave)
	{
		int realAmount = amount;

		Globals.playerStats.gold = Globals.playerStats.gold + realAmount;
		if((int) Globals.playerStats.gold < 0)
		{
			realAmount = -((int) Globals.playerStats.gold - realAmount);
			Globals.playerStats.gold = 0;
		}

		if(withSave)
			LoadSave.Save();

		// The message and particles appear only for a nonzero change, while the sound and Refresh
		// run every time.
		if(realAmount != 0)
		{
			infoMessage.ShowMessage(Helpers.infoMessage.messageTypeGold, null, null, realAmount);
			Helpers.PlayParticleSystem(goldEffect);
		}
		Helpers.audioManager.PlayASound(goldClip, 1.5f); 
		Refresh();
	}
	
	
	/// <summary>
	/// Always saves, and logs the amount under the social panel gem source.
	/// </summary>
	public void RewardedWithGems(int amount)
	{
		RewardedWithGems(amount, true);

		Analytics.CustomEvent("Gems.Source.SocialPanel", new Dictionary<string, object>
		{
			{ "Amount", amount },
		});
	}
	
	
	/// <summary>
	/// Same clamping as RewardedWithGold, applied to gems.
	/// </summary>
	public void RewardedWithGems(int amount, bool withSave)
	{
		int realAmount = amount;
		
		Globals.playerStats.gems = Globals.playerStats.gems + realAmount;
		if((int) Globals.playerStats.gems < 0)
		{
			realAmount = -((int) Globals.playerStats.gems - realAmount);
			Globals.playerStats.gems = 0;
		}
		
		if(withSave)
			LoadSave.Save();
		
		if(realAmount != 0)
		{
			infoMessage.ShowMessage(Helpers.infoMessage.messageTypeGems, null, null, realAmount);
			Helpers.PlayParticleSystem(gemsEffect);
		}
		Helpers.audioManager.PlayASound(gemsClip, 1f); 
		Refresh();
	}
	
	
	/// <summary>
	/// Same clamping, applied to power.
	/// </summary>
	public void RewardedWithPower(int amount, bool withSave)
	{
		int realAmount = amount;
		
		Globals.playerStats.power = Globals.playerStats.power + realAmount;
		if((int) Globals.playerStats.power < 0)
		{
			realAmount = -((int) Globals.playerStats.power - realAmount);
			Globals.playerStats.power = 0;
		}
		
		if(withSave)
			LoadSave.Save();

		if(realAmount != 0)
		{
			infoMessage.ShowMessage(Helpers.infoMessage.messageTypePower, null, null, realAmount);
			Helpers.PlayParticleSystem(powerEffect);
		}
		Helpers.audioManager.PlayASound(powerClip, 1f); 
		Refresh();
	}


	/// <summary>
	/// Stores the chest's index and the current dungeon in the slot returned by
	/// FindEmptyChestSlots, where -1 means no free slot. Without a free slot nothing is stored, a
	/// not-enough-slots message is shown and false is returned.
	/// </summary>
	public bool RewardedWithChest(Chest chest, bool withSave)
	{
		int emptySlot = Helpers.FindEmptyChestSlots();
		bool found = false;

		if(emptySlot != -1)
		{
			found = true;
			Globals.playerStats.unopenedChests[emptySlot] = (byte) chest.index;
			Globals.playerStats.chestFoundInDungeon[emptySlot] = (byte) Globals.actualDungeon;
			
			if(withSave)
				LoadSave.Save();
			Helpers.PlayParticleSystem(chestsEffect);
			infoMessage.ShowMessage(Helpers.infoMessage.messageTypeChest, chest, null, 0);
		}
		else
		{
			infoMessage.ShowMessage(infoMessage.notEnoughChestSlots, chest , null, 0);
		}
		Refresh();

		
		return found;
	}


	/// <summary>
	/// slot.index counts from 1 while the stat arrays count from 0. The dungeon is read before the
	/// slot is cleared because it feeds the reward calculation.
	/// </summary>
	public void OpenChestAndGetReward(ChestSlot slot, bool withSave)
	{
		int reward = 0;
		int foundInDungeon = Globals.playerStats.chestFoundInDungeon[slot.index - 1];
		Globals.playerStats.unopenedChests[slot.index - 1] = 0;
		Globals.playerStats.chestFoundInDungeon[slot.index - 1] = 0;


		foreach(Chest.ChestContents content in slot.chest.contents)
		{
			// Each reward is computed from the content's range and the chest's dungeon, kept in
			// calculatedReward and granted without saving. Contents of other reward types are
			// computed but not granted, and one save follows the loop.
			reward = Calculations.GetRewardValue(RewardOrigin.other, content.rewardType, content.rewardFrom, 
			                                     content.rewardTo, foundInDungeon,
			                                     1, true);
			content.calculatedReward = reward;

			switch(content.rewardType)
			{
				case RewardType.gold:
					RewardedWithGold(reward, false);

					Analytics.CustomEvent("Gold.Source.Chest", new Dictionary<string, object>
					{
						{ "Amount", reward },
					});
					break;
					
				case RewardType.gems:
					RewardedWithGems(reward, false);

					Analytics.CustomEvent("Gems.Source.Chest", new Dictionary<string, object>
					{
						{ "Amount", reward },
					});
					break;
					
				case RewardType.power:
					RewardedWithPower(reward, false);

					Analytics.CustomEvent("Power.Source.Chest", new Dictionary<string, object>
					{
						{ "Amount", reward },
					});
					break;
			}
		}

		if(withSave)
			LoadSave.Save();
		Helpers.PlayParticleSystem(chestsEffect);
		Refresh();
	}


	/// <summary>
	/// Passes withSave through to the granting method, but the unlock case only writes the
	/// special-encounter array, with no save and no Refresh.
	/// </summary>
	public void QuestReward(Quest quest, bool withSave)
	{
		switch(quest.rewardType)
		{
			case RewardType.gold:
				RewardedWithGold(quest.reward, withSave);

				Analytics.CustomEvent("Gold.Source.Quest", new Dictionary<string, object>
				{
					{ "Amount", quest.reward },
				});
				break;
				
			case RewardType.gems:
				RewardedWithGems(quest.reward, withSave);

				Analytics.CustomEvent("Gems.Source.Quest", new Dictionary<string, object>
				{
					{ "Amount", quest.reward },
				});
				break;

			case RewardType.chest:
				RewardedWithChest(quest.chestType, withSave);
				break;

			case RewardType.power:
				Analytics.CustomEvent("Power.Source.Quest", new Dictionary<string, object>
				{
					{ "Amount", quest.reward },
				});
				RewardedWithPower(quest.reward, withSave);
				break;

			case RewardType.unlock:
				// Room indices count from 1: the quest's room is marked as unlocking another room,
				// and the unlocked room gets 1.
				Globals.playerStats.visitedSpecialEncounters[quest.roomIndex - 1] = (byte) SpecialEncounterType.unlocksAnotherRoom;
				Globals.playerStats.visitedSpecialEncounters[quest.unlock - 1] = 1;
				break;
		}
	}
	
	
	/// <summary>
	/// Both sets of labels show the same currency values; the chest label counts unopened chests.
	/// </summary>
	public void Refresh()
	{
		goldText.text = Helpers.NumberToString((int) Globals.playerStats.gold);
		gemsText.text = Helpers.NumberToString((int) Globals.playerStats.gems);
		chestsText.text = Helpers.NumberToString(Helpers.NumberOfUnopenedChests());
		powerText.text = Helpers.NumberToString((int) Globals.playerStats.power);

		goldMenuText.text = Helpers.NumberToString((int) Globals.playerStats.gold);
		gemsMenuText.text = Helpers.NumberToString((int) Globals.playerStats.gems);
		powerMenuText.text = Helpers.NumberToString((int) Globals.playerStats.power);
	}
	
	
	public void GoldRewardAfterEnemyKilled()
	{
	    // Arguments follow the same order as in OpenChestAndGetReward, so 1 and 2 are the range
	    // bounds, and the current room replaces the fixed 1 used for chests.
	    int reward = Calculations.GetRewardValue(RewardOrigin.dungeon, RewardType.gold, 1, 2,
		                                        Globals.actualDungeon, Globals.actualRoom, true);		        
		RewardedWithGold(reward, false);

		Analytics.CustomEvent("Gold.Source.Enemy", new Dictionary<string, object>
		{
			{ "Amount", reward },
		});
	}


	public void PowerRewardAfterEnemyKilled()
	{
	    int power = Calculations.GetRewardValue(RewardOrigin.dungeon, RewardType.power,
		            1, 1,
		            Globals.actualDungeon, Globals.actualRoom, false);		        
		RewardedWithPower(power, false);

		Analytics.CustomEvent("Power.Source.Enemy", new Dictionary<string, object>
		{
			{ "Amount", power },
		});
	}


	/// <summary>
	/// Type 0 grants gems, 1 gold, 2 power and 3 double gold; any other type does nothing. Currency
	/// grants are saved.
	/// </summary>
	public void RedeemCode(int _type, int _value)
	{
		switch(_type)
		{
		case 0:
			Analytics.CustomEvent("Gems.Source.RedeemCode", new Dictionary<string, object>
			{
				{ "Amount", _value },
			});
			RewardedWithGems(_value, true);
			break;
		case 1:
			Analytics.CustomEvent("Gold.Source.RedeemCode", new Dictionary<string, object>
			{
				{ "Amount", _value },
			});
			RewardedWithGold(_value, true);
			break;
		case 2:
			Analytics.CustomEvent("Power.Source.RedeemCode", new Dictionary<string, object>
			{
				{ "Amount", _value },
			});
			RewardedWithPower(_value, true);
			break;
		case 3:
			Helpers.shop.BuyDoubleGoldFromDungs();
			break;
		}
	}
	

	/// <summary>
	/// Grants through the normal path and always saves.
	/// </summary>
	public void RewardGoldCheat(int amount)
	{
		RewardedWithGold(amount, true);
	}
	
	
	public void RewardGemsCheat(int amount)
	{
		RewardedWithGems(amount, true);
	}
	
	
	public void RewardPowerCheat(int amount)
	{
		RewardedWithPower(amount, true);
	}
	
	
	public void RewardTrapsCheat()
	{
		// Loops over trapDeathCount's length, so visitedTraps must be at least as long.
		for(int i = 0; i < Globals.playerStats.trapDeathCount.Length; i++)
		{
			Globals.playerStats.trapDeathCount[i] = 1000;
			Globals.playerStats.visitedTraps[i] = 2;
		}

		LoadSave.Save();
		Helpers.rewards.Refresh();
	}

	
	/// <summary>
	/// Neither this nor RewardUnlockVisitedRooms saves or refreshes.
	/// </summary>
	public void RewardUnlockRooms()
	{
		Globals.playerStats.lastFinishedDungeon = 11;
	}
	

	public void RewardUnlockVisitedRooms()
	{
		for(int i = 0; i < Globals.playerStats.visitedSpecialEncounters.Length; i++)
		{
			Globals.playerStats.visitedSpecialEncounters[i] = 2;
		}
	}


	/// <summary>
	/// Sets currencies to zero with power back at 25, clears dungeon progress and trap records,
	/// then saves; chests and special encounters are left unchanged.
	/// </summary>
	public void ResetValuables()
	{
		Globals.playerStats.gold = 0;
		Globals.playerStats.gems = 0;
		Globals.playerStats.power = 25;
		Globals.playerStats.lastFinishedDungeon = 0;

		for(int i = 0; i < Globals.playerStats.trapDeathCount.Length; i++)
		{
			Globals.playerStats.trapDeathCount[i] = 0;
			Globals.playerStats.visitedTraps[i] = 0;
		}
		
		LoadSave.Save();
		Helpers.rewards.Refresh();
	}
}

/*
 * Tracks one quest at a time for the player. StartNewQuest copies a SpecialEncounter's quest and
 * reward data into one reused Quest object. EvaluateQuest counts progress from kill or collection
 * events. RefreshQuestInfo keeps the on-screen counter in step with that object. When the count
 * reaches the target, FinishQuest turns the quest off, writes the results text, shows the results
 * menu and passes the quest to Helpers.rewards for payout.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Quest
{
	public QuestType questType;
	public Enemy monster;
	public CollectedItems itemToCollect;
	public byte quantity;
	private bool _active;
	public bool active { get { return _active; } set { _active = value; } }
	/// <summary>
	/// A quest counts as finished as soon as progress reaches the target, so a quantity of 0 is
	/// finished from the start.
	/// </summary>
	public bool finished { get { return quantityAccomplished >= quantity; } }

	private RewardType _rewardType;
	public RewardType rewardType { get { return _rewardType; } set { _rewardType = value; } }
	private Chest _chestType;
	public Chest chestType { get { return _chestType; } set { _chestType = value; } }
	private int _reward;
	public int reward { get { return _reward; } set { _reward = value; } }
	private int _unlock;
	public int unlock { get { return _unlock; } set { _unlock = value; } }

	private byte _quantityAccomplished;
	public byte quantityAccomplished { get { return _quantityAccomplished; } set { _quantityAccomplished = value; } }
	private int _roomIndex;
	public int roomIndex { get { return _roomIndex; } set { _roomIndex = value; } }
	private string _questName = string.Empty;
	public string questName { get { return _questName; } set { _questName = value; } }
}

public class Quests : MonoBehaviour
{
	public GameObject questInfoMenu;
	public GameObject showArrowsButton;
	public GameObject nextRoomButton;
	public Text questState;
	public Text questResultsText;
	public MenuGroup questResults;

	/// <summary>
	/// One instance is overwritten by each new quest rather than replaced, so fields from the
	/// previous quest remain until StartNewQuest sets them.
	/// </summary>
	private Quest actualQuest = new Quest();
	public bool isQuestActive { get { return actualQuest.active; } }

	public void ResetQuests()
	{
		actualQuest.active = false;
		RefreshQuestInfo();
	}

	/// <summary>
	/// Progress is reset to 0 here; the chest reward always comes from GetChest(0), whatever the
	/// reward type.
	/// </summary>
	public void StartNewQuest(SpecialEncounter specialEncounter)
	{
		actualQuest.questType = specialEncounter.quest.questType;
		actualQuest.active = true;
		actualQuest.monster = specialEncounter.quest.monster;
		actualQuest.itemToCollect = specialEncounter.quest.itemToCollect;
		actualQuest.quantity = specialEncounter.quest.quantity;
		actualQuest.rewardType = specialEncounter.rewardType;
		actualQuest.reward = specialEncounter.storedReward;
		actualQuest.chestType = specialEncounter.GetChest(0);
		actualQuest.quantityAccomplished = 0;
		actualQuest.unlock = specialEncounter.unlocks;
		actualQuest.roomIndex = specialEncounter.index;
		actualQuest.questName = specialEncounter.specialEncounterName;

		RefreshQuestInfo();
	}

	/// <summary>
	/// Hides the panel when the quest is inactive, shows the completion text briefly when it is
	/// active but finished, and otherwise updates a counter such as "Quest: 2/5".
	/// </summary>
	public void RefreshQuestInfo()
	{
		if (!actualQuest.active)
		{
			questInfoMenu.SetActive(false);
		}
		else if (actualQuest.finished)
		{
			StartCoroutine(ShowQuestComplete(2.5f));
		}
		else
		{
			questState.text = "Quest: " + actualQuest.quantityAccomplished + "/" + actualQuest.quantity;
			if (!questInfoMenu.activeSelf)
			{
				questInfoMenu.SetActive(true);
			}
			// Progress messages appear only after the first step, so starting a quest does not
			// trigger one.
			if (actualQuest.quantityAccomplished > 0)
			{
				Helpers.infoMessage.ShowMessage(Helpers.infoMessage.messageTypeQuest, null, actualQuest, actualQuest.quantityAccomplished);
			}
		}
	}

	/// <summary>
	/// Returns true only on the call that completes the quest. Kill quests need a matching enemy
	/// index, while collect quests need a null enemy and a true result from
	/// Calculations.QuestProgressed.
	/// </summary>
	public bool EvaluateQuest(Enemy enemy)
	{
		bool result = false;
		if (actualQuest.active)
		{
			switch (actualQuest.questType)
			{
				case QuestType.kill:
					if (enemy != null && enemy.index == actualQuest.monster.index)
					{
						showArrowsButton.SetActive(true);
						nextRoomButton.SetActive(false);
						actualQuest.quantityAccomplished++;
						if (actualQuest.finished)
						{
							result = true;
							// FinishQuest clears active before the RefreshQuestInfo below runs, so
							// that refresh hides the panel instead of taking the finished branch.
							FinishQuest();
						}
						RefreshQuestInfo();
					}
					break;
				case QuestType.collect:
					if (enemy == null && Calculations.QuestProgressed())
					{
						showArrowsButton.SetActive(false);
						nextRoomButton.SetActive(true);
						actualQuest.quantityAccomplished++;
						if (actualQuest.finished)
						{
							result = true;
							FinishQuest();
						}
						RefreshQuestInfo();
					}
					break;
				default:
					break;
			}
		}

		return result;
	}

	protected void FinishQuest()
	{
		actualQuest.active = false;
		// Three result messages: the secret-room text for unlock rewards, the chest's name for
		// chest rewards, or the amount and type name for other reward types.
		questResultsText.text = "Quest <color=#30882B>" + actualQuest.questName + "</color> was successfuly accomplished.";
		if (actualQuest.rewardType == RewardType.unlock)
			questResultsText.text += "\n\nThe secret room has been <color=#FF0000>unlocked</color>.";
		else if (actualQuest.rewardType == RewardType.chest)
			questResultsText.text += "\n\nYour reward is\n<color=#FF0000>" + actualQuest.chestType.chestName + "</color>.";
		else
			questResultsText.text += "\n\nYour reward is\n<color=#FF0000>" + Helpers.NumberToString(actualQuest.reward) + " " + actualQuest.rewardType + "</color>.";

		questResults.Show(0.45f);
		Helpers.rewards.QuestReward(actualQuest, true);
	}

	/// <summary>
	/// Leaves the completion text visible for the given delay, 2.5 seconds from RefreshQuestInfo,
	/// before hiding the panel.
	/// </summary>
	private IEnumerator ShowQuestComplete(float delay)
	{
		questState.text = "Quest accomplished.";
		yield return new WaitForSeconds(delay);
		questInfoMenu.SetActive(false);
	}
}

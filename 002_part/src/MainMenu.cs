/*
 * Handles entering and leaving the main menu. Showing it starts a coroutine that resets quests and
 * hides in-game stats, then after a 0.5-second fade restores menu widgets, resets the config and
 * game state, saves PlayerPrefs and switches music; HidingMenu reverses the visible parts.
 * StartGame goes straight into dungeon 1 or opens dungeon select, and ShowNotification lights a
 * marker from flags in playerStats.
 */
using System.Collections;
using System.Collections.Generic;
using BrivaVia.Lantelin.Social;
using BrivaVia.CustomData;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public InGameStats inGameStats;
	public GameObject menuStats;
	public GameObject audioButton;
	public MenuGroup chestsMenu;
	public MenuGroup dungeonSelect;
	public MenuGroup mainMenu;
	public UnityEngine.UI.Button exploreButton;

	[Header("Notification")]
	public GameObject notification;
	public GameObject saleBanner;

	private void ShowingMenu()
	{
		StartCoroutine(ShowMainMenuCoroutine());

		ShowNotification();
	}

	private IEnumerator ShowMainMenuCoroutine()
	{
		Helpers.questManager.ResetQuests();
		inGameStats.Hide();
		Helpers.fader.GoBoth(0.0f, 0.5f, 0.0f);
		// Widget changes wait 0.5 seconds after the fade starts.
		yield return new WaitForSeconds(0.5f);
		menuStats.SetActive(true);
		audioButton.SetActive(true);
		Helpers.configManager.SetActiveConfig(0);
		Helpers.configManager.GameFinished();
		exploreButton.interactable = true;
		chestsMenu.Show(0.5f);
		Helpers.quitManager.enabled = true;
		Globals.mainMenuActive = true;

		PlayerPrefs.Save();
		Helpers.gameManager.gameState = GameState.mainMenu;
		Helpers.audioManager.StopAmbientMusic();
		Helpers.audioManager.PlayMusic();
		Helpers.rateMeManager.CheckRateMe();

		Server.CustomData.CallActionAfterLoad(AfterLoadSaleBanner);
	}

	private void AfterLoadSaleBanner(CustomDataData data)
	{
		// The banner is hidden first and shown only when server data has loaded and its first
		// custom bool is true; null data keeps it hidden.
		saleBanner.SetActive(false);
		if (data != null)
		{
			if (data.custom_bools[0])
			{
				saleBanner.SetActive(true);
			}
		}
	}

	private void HidingMenu()
	{
		inGameStats.Show();
		audioButton.SetActive(false);
		menuStats.SetActive(false);
		chestsMenu.Hide(0f);
		Helpers.quitManager.enabled = false;
		Globals.mainMenuActive = false;
		ShowNotification();
		Helpers.audioManager.PlayMusic();
	}

	public void StartGame()
	{
		// A player who has not finished any dungeon skips the selection screen.
		if (Globals.playerStats.lastFinishedDungeon == 0)
		{
			StartDungeon(1);
		}
		else
		{
			dungeonSelect.Show(0f);
		}
	}
	
	public void StartDungeon(int dungeonNumber)
	{
		exploreButton.interactable = false;
		Helpers.gameManager.gameState = GameState.game;
		Helpers.audioManager.PlayMusic();
		mainMenu.Hide(0.5f);
		Helpers.gameManager.StartGame(dungeonNumber);
	}
	
	public void OpenFacebook()
	{
		Application.OpenURL("fb.com");
	}
	
	public void OpenTwitter()
	{
		Application.OpenURL("twitter.com");
	}
	
	public void OpenGP()
	{
		Application.OpenURL("play.google.com");
	}
	
	public void ShowNotification()
	{
		bool show = false;
		
		// Checks enemies, then traps, then special encounters, stopping at the first entry whose
		// visited value matches and whose flag is still 0; for special encounters both 2 and 3
		// count.
		for (int i = 0; i < Globals.numberOfEnemies; i++)
		{
			if (Globals.playerStats.visitedEnemies[i] == 2 && Globals.playerStats.visitedEnemiesFlag[i] == 0)
			{
				show = true;
				break;
			}
		}
		if (show == false)
		{
			for (int i = 0; i < Globals.numberOfTraps; i++)
			{
				if (Globals.playerStats.visitedTraps[i] == 2 && Globals.playerStats.visitedTrapsFlag[i] == 0)
				{
					show = true;
					break;
				}
			}
		}
		if (show == false)
		{
			for (int i = 0; i < Globals.numberOfSpecialEncounters; i++)
			{
				if ((Globals.playerStats.visitedSpecialEncounters[i] == 2 || Globals.playerStats.visitedSpecialEncounters[i] == 3))
				{
					if (Globals.playerStats.visitedSpecialEncountersFlag[i] == 0)
					{
						show = true;
						break;
					}
				}
			}
		}
		
		notification.SetActive(show);
	}
}

/*
 * Escape or GoQuitGame quits the app, but only while the main menu is active.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour 
{

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			GoQuitGame();
	}


	public void GoQuitGame()
	{
		if (Globals.mainMenuActive)
			Application.Quit();
	}
}

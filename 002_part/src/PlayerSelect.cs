/*
 * Stores the chosen race, enables the OK button on the first pick and moves the highlighter onto
 * this component's position.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelect : MonoBehaviour
{
	public RectTransform highlighter;
	public Button okButton;

	public void SelectPlayer(int selection)
	{
		Globals.playerStats.race = selection;

		if (!highlighter.gameObject.activeSelf)
		{
			highlighter.gameObject.SetActive(true);
			okButton.interactable = true;
		}

		highlighter.localPosition = transform.localPosition;
	}
}

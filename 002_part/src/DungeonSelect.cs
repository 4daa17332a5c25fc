/*
 * Unlocks dungeon buttons by their position under root, enabling and whitening the ones up to
 * lastFinishedDungeon and greying the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonSelect : MonoBehaviour
{
	public Transform root;
	
	private void Start()
	{
		root.gameObject.GetComponent<RectTransform>().localPosition = Vector2.zero;
	}

	private void ShowingMenu()
	{
		for (int i = 0; i < root.childCount; i++)
		{
			Button button = root.GetChild(i).gameObject.GetComponent<Button>();
			// With lastFinishedDungeon 2, children 0, 1 and 2 are enabled; each child needs a
			// Button and two child Text objects.
			if (i <= Globals.playerStats.lastFinishedDungeon)
			{
				button.interactable = true;
				root.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().color = Color.white;
				root.GetChild(i).GetChild(1).gameObject.GetComponent<Text>().color = Color.white;
			}
			else
			{
				button.interactable = false;
				root.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
				root.GetChild(i).GetChild(1).gameObject.GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
			}
		}
	}
	
	public void DisableButtons()
	{
		for (int i = 0; i < root.childCount; i++)
		{
			Button button = root.GetChild(i).gameObject.GetComponent<Button>();
			button.interactable = false;
		}
	}
}

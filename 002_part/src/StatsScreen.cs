/*
 * Fills the stats list with each trap's avoidance percentage, worked out from its difficulty and
 * the player's death count for that trap, and reveals codeText once power exceeds 70.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsScreen : MonoBehaviour
{
	public Transform trapsParent;
	public GameObject codeText;

	public void ShowingMenu()
	{
		for (int i = 0; i < Globals.numberOfTraps; i++)
		{
			Trap trap = Helpers.traps.GetChild(i).gameObject.GetComponent<Trap>();
			int iii = Calculations.TrapAvoidanceProbability(Helpers.trapRoomsManager.trapDodgeCurve, trap.trapDifficulty, Globals.playerStats.trapDeathCount[trap.index]);
			// A trap's name is written only when its chance is above 0; child i of trapsParent
			// must line up with child i of Helpers.traps.
			if (iii > 0)
			{
				trapsParent.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text = "<color=#000000>" + trap.trapName + "</color>";
			}
			trapsParent.GetChild(i).GetChild(1).gameObject.GetComponent<Text>().text = Helpers.NumberToString(iii) + " %";
		}

		if (Globals.playerStats.power > 70)
		{
			codeText.SetActive(true);
		}
	}
}

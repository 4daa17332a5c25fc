/*
 * Shows the left, right and up arrows that match the layout's ExitsType, then activates the arrow
 * group; HideArrows deactivates the group.
 */
using UnityEngine;

public class NextRoomArrows : MonoBehaviour 
{	
	public GameObject arrowLeft;
	public GameObject arrowRight;
	public GameObject arrowUp;
	
	
	public void ShowArrows(DungeonLayout layout)
	{
		// A null layout counts as type 1 and shows all three arrows; values outside 0 to 4 leave
		// each arrow as it was but still activate the group.
		int e = 1;
		if(layout != null)
			e = layout.ExitsType;

		switch (e)
        {
			case 0: 
			{
				arrowLeft.SetActive(false);
				arrowRight.SetActive(false);
				arrowUp.SetActive(false);
				break;
			}

	        case 1: 
	        {
				arrowLeft.SetActive(true);
				arrowRight.SetActive(true);
				arrowUp.SetActive(true);
		        break;
			}

			case 2:
			{
				arrowLeft.SetActive(true);
				arrowRight.SetActive(false);
				arrowUp.SetActive(true);
		        break;
			}

			case 3:
			{
				arrowLeft.SetActive(false);
				arrowRight.SetActive(true);
				arrowUp.SetActive(true);
		        break;
			}

			case 4:
			{
				arrowLeft.SetActive(true);
				arrowRight.SetActive(true);
				arrowUp.SetActive(false);
		        break;
			}
        }	
        
        gameObject.SetActive(true);
	}
	
	
	public void HideArrows()
	{
		gameObject.SetActive(false);
		
	}
}

/*
 * CheckRateMe shows the rate menu with probability probab (0.1 gives ten percent) when rating is
 * available, not yet done and power exceeds minPower.
 */
using UnityEngine;
using BrivaVia.Lantelin;

public class RateMeManager : MonoBehaviour 
{

public MenuGroup rateMeMenu;
public float probab = 0.1f;
public int minPower = 100;

	
	
	public void CheckRateMe()
	{
		if(RateMe.IsRateMeAvailable && !RateMe.AlreadyRated)
		{
			if( (int) Globals.playerStats.power > minPower)
			{
				if(Random.value < probab)
					rateMeMenu.Show(0f);	
			}
		}
	}
	
	
	
	
	public void RateMeTapped()
	{
		RateMe.OpenRateMe();
		RateMe.AlreadyRated = true;
		rateMeMenu.Hide(0f);
	}

}

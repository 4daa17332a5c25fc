using UnityEngine;

namespace BrivaVia{
	/// <summary>
	/// Game days last a set number of hours, counted from a start kept in PlayerPrefs (set on first
	/// use).
	/// </summary>
	[System.Serializable]
	public class NextGameDayChecker_Hours
	{
		public int hours = 24;
		public string prefsKey = "NextGameDayStart";

		public int GetSecondToNextGameDay()
		{
			if (!PlayerPrefs.HasKey(prefsKey))
			{
				PlayerPrefs.SetString(prefsKey, System.DateTime.Now.Ticks.ToString());
				PlayerPrefs.Save();
			}
			System.DateTime start = new System.DateTime(long.Parse(PlayerPrefs.GetString(prefsKey)));
			int dayLength = hours * 3600;
			int passed = (int)(System.DateTime.Now - start).TotalSeconds;
			return dayLength - passed % dayLength;
		}
	}
}

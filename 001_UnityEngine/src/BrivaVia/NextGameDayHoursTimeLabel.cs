using UnityEngine;
using UnityEngine.UI;

namespace BrivaVia{
	public class NextGameDayHoursTimeLabel : MonoBehaviour
	{
		public Text text;
		bool done;
		NextGameDayChecker_Hours gameDayToShow;

		public bool gameDayClock;

		void OnEnable()
		{
			// Cleared on each enable; OnDisable sets it and stops the running loop, so only the loop
			// started here runs.
			done = false;
			gameDayToShow = GetGameDayToShow ();

			StartCoroutine (RefreshCoroutine());
		}

		void OnDisable()
		{
			done = true;
			StopAllCoroutines ();

		}

		NextGameDayChecker_Hours GetGameDayToShow(){
			
			return FindObjectOfType<NextTimeChecker> ().SignUp_RewardPath_Hours;
		}

		System.Collections.IEnumerator RefreshCoroutine()
		{
			while (!done) {
				
				text.text = Lantelin.Utils.GetFormattedTime_Hours (gameDayToShow.GetSecondToNextGameDay ());

				yield return new WaitForSeconds (1 );

			}
		}
	}
}

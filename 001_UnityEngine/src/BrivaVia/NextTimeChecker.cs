/*
 * Holds the hours-based game-day checker that the time label finds and reads.
 */
using UnityEngine;

namespace BrivaVia{
public class NextTimeChecker : MonoBehaviour {
		/// <summary>
		/// The label reads this once per enable, so a later change shows only after it re-enables.
		/// </summary>
		public NextGameDayChecker_Hours SignUp_RewardPath_Hours;
}
}

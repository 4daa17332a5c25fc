// Stand-in for the game maker's own library, which is not available: time formatting, the
// rate-me state, the maker's server (custom data read from a local JSON file) and the sign-in panel.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BrivaVia.Lantelin
{
	public static class Utils
	{
		// "HH:MM:SS"; hours may pass 24; negative counts show as 00:00:00.
		public static string GetFormattedTime_Hours(double seconds)
		{
			long s = seconds > 0 ? (long)seconds : 0;
			return string.Format("{0:00}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60);
		}
	}

	public static class RateMe
	{
		public static string StorePage = "play.google.com";
		private const string AlreadyRatedKey = "RateMe.AlreadyRated";

		public static bool IsRateMeAvailable => true;

		public static bool AlreadyRated
		{
			get => PlayerPrefs.GetInt(AlreadyRatedKey, 0) == 1;
			set
			{
				PlayerPrefs.SetInt(AlreadyRatedKey, value ? 1 : 0);
				PlayerPrefs.Save();
			}
		}

		public static void OpenRateMe() => Application.OpenURL(StorePage);
	}
}

namespace BrivaVia.Lantelin.Social
{
	public static class Server
	{
		public static class CustomData
		{
			// The server's custom data is read from this local JSON file.
			public static string FilePath = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CUSTOM_DATA_FILE"))
				? "customdata.json" : Environment.GetEnvironmentVariable("CUSTOM_DATA_FILE");

			// Calls the action with the file's data, or with null when there is no file.
			public static void CallActionAfterLoad(Action<global::BrivaVia.CustomData.CustomDataData> action)
			{
				if (!File.Exists(FilePath))
				{
					action(null);
					return;
				}
				action(JsonSerializer.Deserialize<global::BrivaVia.CustomData.CustomDataData>(
					File.ReadAllText(FilePath), new JsonSerializerOptions { IncludeFields = true }));
			}
		}
	}
}

namespace BrivaVia.CustomData
{
	// e.g. {"custom_bools":[true],"custom_floats":[1.5],"custom_strings":["Sale!"]}
	public class CustomDataData
	{
		public bool[] custom_bools;
		public float[] custom_floats;
		public string[] custom_strings;
	}
}

namespace BrivaVia
{
	public class SocialPanel : MonoBehaviour
	{
		public void CheckRPData()
		{
			Debug.Log("Social panel: no account is signed in");
		}
	}
}

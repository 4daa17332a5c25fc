// Stand-in for Unity's ad service: an ad is always ready; showing one only logs it and reports
// it as watched to the end.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished, Skipped, Failed }

	public class ShowOptions
	{
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady() => true;

		public static bool IsReady(string zone) => true;

		public static void Show(string zone, ShowOptions options)
		{
			Debug.Log("Ad shown: " + zone);
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

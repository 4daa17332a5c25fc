// Stand-in for Unity's analytics service: a custom event is only logged with its data.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string name, IDictionary<string, object> data)
		{
			Debug.Log("Analytics event " + name + ": " + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)));
		}
	}
}

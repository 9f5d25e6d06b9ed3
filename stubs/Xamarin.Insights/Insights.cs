// Stand-in for Xamarin.Insights (the service is gone and the package is not served): it records
// each tracked event in memory instead of sending it, and never throws.
using System.Collections.Generic;

namespace Xamarin
{
	public static class Insights
	{
		public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events =
			new List<KeyValuePair<string, Dictionary<string, string>>>();

		public static void Track(string eventName, Dictionary<string, string> properties = null)
		{
			lock (Events)
			{
				Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, properties));
			}
		}
	}
}

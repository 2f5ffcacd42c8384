// Stand-in for the Flurry analytics plug-in (namespace Analytics): keeps each event with its parameters.
using System.Collections.Generic;

namespace Analytics
{
	public enum LogLevel { None }

	public interface IAnalytics
	{
		void SetLogLevel(LogLevel level);
		void StartSession(string iosApiKey, string androidApiKey);
	}

	public class Flurry : MonoSingleton<Flurry>, IAnalytics
	{
		readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public IReadOnlyList<KeyValuePair<string, Dictionary<string, string>>> Events { get { return events; } }

		// The stand-in writes no log of its own.
		public void SetLogLevel(LogLevel level)
		{
		}

		// The stand-in keeps no session.
		public void StartSession(string iosApiKey, string androidApiKey)
		{
		}

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
		}
	}
}

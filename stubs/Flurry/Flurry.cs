// Stand-in for the Flurry analytics plug-in (namespace Analytics): keeps the session key and each event with its parameters.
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

		// The key of the session on a phone (the Android one), null before StartSession.
		public string SessionKey { get; private set; }

		// The stand-in writes no log of its own.
		public void SetLogLevel(LogLevel level)
		{
		}

		public void StartSession(string iosApiKey, string androidApiKey)
		{
			SessionKey = androidApiKey;
		}

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
		}
	}
}

// Stand-in for Unity's engine (UnityEngine): save folder, network state, links and quitting.
using System;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// GAME_DATA_DIR, else ./save; created when missing
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

		public static void Quit() => EngineHost.RequestQuit();
	}
}

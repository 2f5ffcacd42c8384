// Stand-in for Unity's engine (UnityEngine): Resources.Load reads text assets from src/Resources/.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// GAME_RESOURCES_DIR, else the first src/Resources found walking up from the program, then from the current folder
		static string Folder()
		{
			string dir = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
			if (!string.IsNullOrEmpty(dir)) return dir;
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "src", "Resources");
					if (Directory.Exists(p)) return p;
				}
			return null;
		}

		public static Object Load(string path)
		{
			string dir = Folder();
			if (dir == null) return null;
			foreach (string ext in new[] { ".txt", ".bytes", ".csv" })
			{
				string file = Path.Combine(dir, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}
}

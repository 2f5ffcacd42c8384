// Stand-in for Unity's engine (UnityEngine): Resources.Load reads text assets from src/Resources/.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			// the copy of src/Resources that the build puts beside the program, as Unity packs it
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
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

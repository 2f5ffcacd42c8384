// Stand-in for Unity's engine (UnityEngine): Debug writes to standard error.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => System.Console.Error.WriteLine(message);
		public static void LogError(object message) => System.Console.Error.WriteLine("Error: " + message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { } // nothing is drawn
	}
}

// Stand-in for Unity's engine (UnityEngine): Debug writes to standard error and keeps drawn lines for tests to read.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => System.Console.Error.WriteLine(message);
		public static void LogError(object message) => System.Console.Error.WriteLine("Error: " + message);
		public static readonly System.Collections.Generic.List<(Vector3 start, Vector3 end, Color color)> Lines = new();
		public static void DrawLine(Vector3 start, Vector3 end, Color color) => Lines.Add((start, end, color)); // kept, not drawn
	}
}

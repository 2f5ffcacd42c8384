// Stand-in for Unity's engine (UnityEngine): game time, advanced by the host's frames.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }

		internal static void BeginFrame(float dt) { deltaTime = dt; time += dt; }
		internal static void Reset() { deltaTime = 0; time = 0; }
	}
}

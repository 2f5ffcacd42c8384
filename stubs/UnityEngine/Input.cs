// Stand-in for Unity's engine (UnityEngine): input as the host sets it (see EngineHostInput.cs), one frame at a time.
namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		internal static bool back, mouseUp;
		internal static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && back;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

		// end of frame: what the host gave lasts one frame
		internal static void EndFrame() { back = mouseUp = false; touches = new Touch[0]; }
	}
}
